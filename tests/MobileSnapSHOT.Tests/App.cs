using System;
using System.IO;
using MobileSnapSHOT.Host;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MobileSnapSHOT.Tests
{
    /// <summary>The app started as the host starts it, with PlayerPrefs and saved settings in a temporary folder.</summary>
    public sealed class App : IDisposable
    {
        public readonly HostRunner Host = new HostRunner();
        public readonly string DataPath;

        public App(bool autoDemo = false, string dataPath = null)
        {
            DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "mss-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataPath);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
            Host.Start(autoDemo);
        }

        /// <summary>Runs host commands, one a line; returns what they printed.</summary>
        public string Do(params string[] commands)
        {
            string printed = "";
            foreach (string c in commands)
                printed += Host.Execute(c);
            return printed;
        }

        /// <summary>The title screen, after the splash.</summary>
        public static App AtTitle()
        {
            App app = new App();
            app.Do("wait 3.5");
            return app;
        }

        /// <summary>The demo cockpit, loaded from the title's demo button.</summary>
        public static App InDemo()
        {
            App app = AtTitle();
            app.Do("click Demo Button", "wait 2");
            return app;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
                if (go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }

        public static string Label(string name)
        {
            GameObject go = Find(name);
            Assert.True(go != null, name + " is not shown");
            return go.GetComponent<UILabel>().text;
        }

        /// <summary>The run of line N is entered: its message, the trackup view, the abort button for it.</summary>
        public static void AssertRunEntered(int line)
        {
            Assert.Equal("Line " + line + " selected", EvdaVan.MobileSnapSHOT.ConfigurationFilesLoader.CameraTransition_Instance.GetComponentInChildren<UILabel>().text);
            Assert.True(EvdaVan.MobileSnapSHOT.ConfigurationFilesLoader.SnapShotInteraction_Instance.IsRunStarted);
            Assert.True(EvdaVan.MobileSnapSHOT.ConfigurationFilesLoader.CameraController_Instance.IsTrackupMode);
            Transform abort = Find("Snap Shot Abort Line Button").transform.Find("Label");
            Assert.True(abort.gameObject.activeInHierarchy);
            Assert.Equal("Abort\nLine " + line, abort.GetComponent<UILabel>().text);
        }

        public void Dispose()
        {
            if (!Host.Done)
                Host.Execute("quit");
            Engine.Reset();
        }
    }
}
