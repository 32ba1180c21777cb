// The host: plays Unity's part for the scripts. Here: the start, and the commands a user types
// (taps, gestures, touches, waiting, printing the screen).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace MobileSnapSHOT.Host
{
    public class HostRunner
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static Action<Scene, LoadSceneMode> sceneLoaded;

        StringBuilder output;

        /// <summary>True once the app has quit (quit command or Application.Quit).</summary>
        public bool Done { get { return quit || Engine.QuitRequested; } }
        bool quit;

        /// <summary>Starts the app as the engine does: loads the boot scene (the splash screen).</summary>
        public void Start(bool autoDemo)
        {
            Engine.Reset();
            Scenes.AutoDemo = autoDemo;
            if (sceneLoaded != null)
                SceneManager.sceneLoaded -= sceneLoaded;
            sceneLoaded = (scene, mode) => Scenes.Setup(scene.name);
            SceneManager.sceneLoaded += sceneLoaded;
            SceneManager.LoadScene(Scenes.Boot);
            Engine.RunFrame();
        }

        /// <summary>Runs one command line; returns what it printed (also written to the console).</summary>
        public string Execute(string commandLine)
        {
            output = new StringBuilder();
            string[] words = Split(commandLine);
            if (words.Length == 0)
                return "";
            try
            {
                Run(words[0], words.Skip(1).ToArray());
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                Print(words[0] + ": " + e.GetType().Name + ": " + e.Message);
            }
            string text = output.ToString();
            Console.Write(text);
            return text;
        }

        void Run(string command, string[] args)
        {
            switch (command)
            {
                case "wait":
                    Engine.RunSeconds(Number(args[0]));
                    break;
                case "click":
                    UICamera.Tap(Active(string.Join(" ", args)));
                    Engine.RunFrames(3);
                    break;
                case "call":
                    Call(args);
                    Engine.RunFrames(3);
                    break;
                case "drag":
                    Drag(string.Join(" ", args.Take(args.Length - 4)), new Vector2(Number(args[args.Length - 4]), Number(args[args.Length - 3])),
                        new Vector2(Number(args[args.Length - 2]), Number(args[args.Length - 1])));
                    Engine.RunFrames(3);
                    break;
                case "tap":
                    Tap(new Vector2(Number(args[0]), Number(args[1])));
                    Engine.RunFrames(3);
                    break;
                case "pinch":
                    Pinch(Number(args[0]));
                    Engine.RunFrames(3);
                    break;
                case "press":
                    Press(new Vector2(Number(args[0]), Number(args[1])), Number(args[2]));
                    break;
                case "show":
                    if (args.Length == 0)
                        foreach (GameObject root in ActiveObjects().Where(go => go.transform.parent == null))
                            Show(root, root.GetComponentsInChildren<Component>().ToLookup(c => c.gameObject), 0, false);
                    else
                    {
                        GameObject go = Active(string.Join(" ", args));
                        Show(go, go.GetComponentsInChildren<Component>().ToLookup(c => c.gameObject), 0, true);
                    }
                    break;
                case "quit":
                    if (!Engine.QuitRequested)
                        Application.Quit();
                    quit = true;
                    break;
                default:
                    Print("unknown command: " + command + " (wait, click, call, drag, tap, pinch, press, show, quit)");
                    break;
            }
        }

        /// <summary>call NAME Component.Method [arg]: what a scene button's onClick list runs.</summary>
        void Call(string[] args)
        {
            int at = Array.FindIndex(args, a => a.Contains('.') && ComponentType(a.Substring(0, a.IndexOf('.'))) != null);
            if (at < 1)
                throw new ArgumentException("usage: call NAME Component.Method [arg]");
            string name = string.Join(" ", args.Take(at));
            string typeName = args[at].Substring(0, args[at].IndexOf('.'));
            string methodName = args[at].Substring(args[at].IndexOf('.') + 1);
            string arg = at + 1 < args.Length ? string.Join(" ", args.Skip(at + 1)) : null;

            Component target = GameObject.Find(name).GetComponent(ComponentType(typeName));
            if (target == null)
                throw new ArgumentException(name + " has no " + typeName);
            MethodInfo method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (arg == null ? 0 : 1));
            if (method == null)
                throw new ArgumentException(typeName + " has no public " + methodName + (arg == null ? "()" : "(arg)"));
            object[] values = arg == null ? new object[0] : new[] { Convert(arg, method.GetParameters()[0].ParameterType) };
            method.Invoke(target, values);
        }

        static object Convert(string text, Type type)
        {
            if (type == typeof(string))
                return text;
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            return System.Convert.ChangeType(text, type, Inv);
        }

        static Type ComponentType(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
        }

        /// <summary>
        /// drag NAME x1 y1 x2 y2: on the gesture object ("Gestures") a FingerGestures drag from one
        /// screen point to the other, the selection and raycast being what the finger is over; on any
        /// other object an NGUI drag of that widget.
        /// </summary>
        void Drag(string name, Vector2 from, Vector2 to)
        {
            GameObject go = Active(name);
            Vector3 start = from, move = (Vector3)to - start;
            if (go.name != "Gestures")
            {
                UICamera.Drag(go, move);
                return;
            }
            // FingerGestures finds what the finger is over with the gesture object's screen raycaster.
            ScreenRaycaster raycaster = go.GetComponent<ScreenRaycaster>();
            // The finger moves at most 10 pixels a frame (at least 5 updates), so the first update is still
            // over what the drag started on.
            int steps = Math.Max(5, (int)Math.Ceiling(move.magnitude / 10f));
            for (int i = 0; i <= steps + 1; i++)
            {
                Vector3 done = move * (Math.Min(i, steps) / (float)steps);
                DragGesture gesture = new DragGesture();
                gesture.Phase = i == 0 ? ContinuousGesturePhase.Started : i <= steps ? ContinuousGesturePhase.Updated : ContinuousGesturePhase.Ended;
                gesture.Position = start + done;
                gesture.DeltaMove = i == 0 || i > steps ? Vector3.zero : move / steps;
                gesture.TotalMove = done;
                Aim(gesture, raycaster);
                go.SendMessage("OnDragGesture", gesture);
                Engine.RunFrame();
            }
        }

        /// <summary>tap X Y: a FingerGestures tap at a screen point to "Gestures", the tap recogniser's flag set for its frame.</summary>
        void Tap(Vector2 position)
        {
            GameObject go = Active("Gestures");
            TapGesture gesture = new TapGesture();
            gesture.Position = position;
            Aim(gesture, go.GetComponent<ScreenRaycaster>());
            TapRecognizer.isTapExecuted = true;
            go.SendMessage("OnTap", gesture);
            Engine.RunFrame();
            TapRecognizer.isTapExecuted = false;
        }

        /// <summary>What the finger at the gesture's position is over: the selection and raycast of the gesture object's screen raycaster.</summary>
        static void Aim(Gesture gesture, ScreenRaycaster raycaster)
        {
            ScreenRaycastData hit;
            gesture.Selection = raycaster.Raycast(gesture.Position, out hit) ? hit.Hit3D.collider.gameObject : null;
            gesture.Raycast = hit;
        }

        /// <summary>pinch DELTA: a FingerGestures pinch (started, one update of DELTA, ended) to "Gestures".</summary>
        void Pinch(float delta)
        {
            GameObject go = Active("Gestures");
            foreach (ContinuousGesturePhase phase in new[] { ContinuousGesturePhase.Started, ContinuousGesturePhase.Updated, ContinuousGesturePhase.Ended })
            {
                PinchGesture gesture = new PinchGesture();
                gesture.Phase = phase;
                gesture.Delta = phase == ContinuousGesturePhase.Ended ? 0 : delta;
                gesture.Position = new Vector2(Screen.width / 2f, Screen.height / 2f);
                go.SendMessage("OnPinch", gesture);
                Engine.RunFrame();
            }
        }

        /// <summary>press X Y S: one finger held still at a screen point for S seconds, then lifted.</summary>
        void Press(Vector2 position, float seconds)
        {
            Engine.SetTouches(new Touch { position = position, phase = TouchPhase.Began });
            Engine.RunFrame();
            Engine.SetTouches(new Touch { position = position, phase = TouchPhase.Stationary });
            Engine.RunSeconds(seconds);
            Engine.SetTouches(new Touch { position = position, phase = TouchPhase.Ended });
            Engine.RunFrame();
            Engine.SetTouches();
            Engine.RunFrame();
        }

        /// <summary>show: one line per active object, indented under its parent.</summary>
        void Show(GameObject go, ILookup<GameObject, Component> components, int depth, bool positions)
        {
            StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
            foreach (Component c in components[go])
            {
                if (c is UILabel || c is TextMesh)
                    line.Append("  \"").Append((c is UILabel ? ((UILabel)c).text : ((TextMesh)c).text).Replace("\n", "\\n")).Append('"');
                else if (c is UIToggle)
                    line.Append("  [toggle ").Append(((UIToggle)c).value ? "on" : "off").Append(']');
                else if (c is UIProgressBar)
                    line.Append("  [").Append(c is UISlider ? "slider " : "progress ").Append(((UIProgressBar)c).value.ToString("0.00", Inv)).Append(']');
                else if (c is Renderer && !((Renderer)c).enabled)
                    line.Append("  [hidden]");
            }
            if (positions)
            {
                Vector3 p = go.transform.position;
                line.Append(string.Format(Inv, "  @({0:0.##},{1:0.##},{2:0.##})", p.x, p.y, p.z));
            }
            Print(line.ToString());
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf)
                    Show(child.gameObject, components, depth + 1, positions);
        }

        static GameObject[] ActiveObjects()
        {
            return Object.FindObjectsOfType<GameObject>().Where(go => go.activeInHierarchy).ToArray();
        }

        /// <summary>The active object of that name or path ("A/B/C"); unlike GameObject.Find, makes none.</summary>
        static GameObject Active(string nameOrPath)
        {
            string[] path = nameOrPath.Trim('/').Split('/');
            GameObject found = ActiveObjects().FirstOrDefault(go =>
            {
                Transform t = go.transform;
                for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
                    if (t == null || t.name != path[i])
                        return false;
                return true;
            });
            // Else the label reading that text (clones of one prefab share a name: the user taps the one that reads it).
            if (found == null)
                found = ActiveObjects().FirstOrDefault(go => go.GetComponent<UILabel>() != null && go.GetComponent<UILabel>().text == nameOrPath);
            if (found == null)
                throw new ArgumentException("no active object \"" + nameOrPath + "\"");
            return found;
        }

        static float Number(string text)
        {
            return float.Parse(text, Inv);
        }

        /// <summary>Words split at spaces; "double quotes" keep a name with spaces together.</summary>
        static string[] Split(string line)
        {
            string[] parts = (line ?? "").Split('"');
            return parts.SelectMany((part, i) => i % 2 == 1 ? new[] { part } : part.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)).ToArray();
        }

        void Print(string line)
        {
            output.AppendLine(line);
        }
    }
}
