/*
 * Persists the position, scale and visibility of the mobile UI panels between sessions.
 * SaveMobileSettings reads each panel's transform into the shared SaveLoadMobileSettings.Current
 * record and writes that record as XML under Application.persistentDataPath. LoadMobileSettings
 * reads the same file back, replaces Current and pushes each stored record into its panel through
 * the panel setup container. The navigation and photo panels are handled only when their instances
 * exist, while the gauge panels are always read.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.IO;


namespace EvdaVan.MobileSnapSHOT
{
    [Serializable]
    public class SaveLoadMobileSettings
    {
        /// <summary>
        /// The one shared settings record; it stays null until a save creates it or a load replaces
        /// it.
        /// </summary>
        public static SaveLoadMobileSettings Current = null;
        public PanelData HeadingPanelData;
        public PanelData CrossTrackPanelData;
        public PanelData CrossCourseData;
        public PanelData CourseDeviationData; 
        public PanelData AltitudeDeviationData;
        public PanelData PhotoPaneleData ;
        public PanelData NavigationPaneleData ;
        public PanelData RunsSelectData;

        /// <summary>
        /// Stored as the inverse of the third-person flag when saving.
        /// </summary>
        public bool IsTrackupView;

        /// <summary>
        /// Each panel record is created up front, so SaveUIPanel can fill it in place and the XML
        /// always holds all eight entries.
        /// </summary>
        public SaveLoadMobileSettings()
        {
            HeadingPanelData = new PanelData();
            CrossTrackPanelData = new PanelData();
            CrossCourseData = new PanelData();
            CourseDeviationData = new PanelData();
            AltitudeDeviationData = new PanelData();

            PhotoPaneleData = new PanelData();
            NavigationPaneleData = new PanelData();
            RunsSelectData = new PanelData();
        }
        public void SaveToFile(string path)
        {
            using (StreamWriter writer = new StreamWriter(path))
            {
                HeadingPanelData.WriteToFile(writer);
                CrossTrackPanelData.WriteToFile(writer);
                CrossCourseData.WriteToFile(writer);
                CourseDeviationData.WriteToFile(writer);
                AltitudeDeviationData.WriteToFile(writer);

                PhotoPaneleData.WriteToFile(writer);
                NavigationPaneleData.WriteToFile(writer);
                RunsSelectData.WriteToFile(writer);
            }
        }

        
    }

    public static class SaveLoadSettings
    {
        /// <summary>
        /// save ui settings for mobile version, such as gage panel.chart panel, camera panel and etc.
        /// </summary>
        public static void SaveMobileSettings()
        {
            // Created lazily so that saving works before any load has happened.
            if (SaveLoadMobileSettings.Current == null)
            {
                SaveLoadMobileSettings.Current = new SaveLoadMobileSettings();
            }

            // The navigation and photo panels may be absent from a scene; when one is missing, the
            // values already in Current are kept.
            if (ConfigurationFilesLoader.NavigationPanel_Instance != null)
            {
                SaveLoadMobileSettings.Current.NavigationPaneleData = SaveUIPanel(ConfigurationFilesLoader.NavigationPanel_Instance.gameObject, SaveLoadMobileSettings.Current.NavigationPaneleData);
            }
            if (ConfigurationFilesLoader.PhotoPanel_Instance != null)
            {
                SaveLoadMobileSettings.Current.PhotoPaneleData = SaveUIPanel(ConfigurationFilesLoader.PhotoPanel_Instance.gameObject, SaveLoadMobileSettings.Current.PhotoPaneleData);
            }
            SaveLoadMobileSettings.Current.HeadingPanelData = SaveUIPanel(ConfigurationFilesLoader.GagePanel_Instance.HeadingPanel, SaveLoadMobileSettings.Current.HeadingPanelData);
            SaveLoadMobileSettings.Current.CrossTrackPanelData = SaveUIPanel(ConfigurationFilesLoader.GagePanel_Instance.CrossTrackPanel, SaveLoadMobileSettings.Current.CrossTrackPanelData);
            SaveLoadMobileSettings.Current.CrossCourseData = SaveUIPanel(ConfigurationFilesLoader.GagePanel_Instance.CrossCoursePanel, SaveLoadMobileSettings.Current.CrossCourseData);
            SaveLoadMobileSettings.Current.CourseDeviationData = SaveUIPanel(ConfigurationFilesLoader.GagePanel_Instance.CourseDeviationPanel, SaveLoadMobileSettings.Current.CourseDeviationData);
            SaveLoadMobileSettings.Current.AltitudeDeviationData = SaveUIPanel(ConfigurationFilesLoader.GagePanel_Instance.AltitudeDeviationPanel, SaveLoadMobileSettings.Current.AltitudeDeviationData);
            // The gauge panels and the run-select button are read without a null check, so they
            // must exist when saving.
            SaveLoadMobileSettings.Current.RunsSelectData = SaveUIPanel(RunSelectButtonScript.Instance.gameObject, SaveLoadMobileSettings.Current.RunsSelectData);

            SaveLoadMobileSettings.Current.IsTrackupView = !ThirdPersonButtonScript.IsThirdPerson;
                // XmlSerializer writes the public fields of the record, including IsTrackupView,
                // as XML even though the file name ends in .txt.
                XmlSerializer serializer = new XmlSerializer(typeof(SaveLoadMobileSettings));
                // File.Create replaces any earlier file, so only the latest save is kept.
                FileStream file = File.Create(Application.persistentDataPath + "/saveUISettings.txt");

                serializer.Serialize(file, SaveLoadMobileSettings.Current);
                file.Close();
        }

        /// <summary>
        /// load ui settings for mobile version, such as gage panel.chart panel, camera panel and etc.
        /// </summary>
        public static void LoadMobileSettings()
        {
            // With no saved file the panels keep their current layout and Current is left as it
            // was.
            if (File.Exists(Application.persistentDataPath + "/saveUISettings.txt"))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(SaveLoadMobileSettings));
                FileStream file = File.Open(Application.persistentDataPath + "/saveUISettings.txt", FileMode.Open);
                try
                {
                    SaveLoadMobileSettings.Current = (SaveLoadMobileSettings)serializer.Deserialize(file);
                }
                catch (InvalidOperationException)
                {
                    // Malformed or mismatched XML makes Deserialize throw
                    // InvalidOperationException. The load is then dropped and Current stays
                    // unchanged, while the finally block still closes the file.
                    return;
                }
                finally
                {
                    file.Close();
                }

                if (ConfigurationFilesLoader.NavigationPanel_Instance !=null)
                {
                    LoadUIPanel(ConfigurationFilesLoader.NavigationPanel_Instance.gameObject, SaveLoadMobileSettings.Current.NavigationPaneleData);
                }
                if (ConfigurationFilesLoader.PhotoPanel_Instance != null)
                {
                    LoadUIPanel(ConfigurationFilesLoader.PhotoPanel_Instance.gameObject, SaveLoadMobileSettings.Current.PhotoPaneleData);
                }

                // Each gauge panel is positioned first. Its scale is then copied into the gauge
                // panel's size field and its visibility into the matching config command, so all
                // three stay in step.
                LoadUIPanel(ConfigurationFilesLoader.GagePanel_Instance.HeadingPanel, SaveLoadMobileSettings.Current.HeadingPanelData);
                ConfigurationFilesLoader.GagePanel_Instance.HeadingPanelSize = SaveLoadMobileSettings.Current.HeadingPanelData.Scale;
                UIConfigCommands.Instance.ConfigHeadingPanel.IsEnabled = SaveLoadMobileSettings.Current.HeadingPanelData.IsEnabled;
                LoadUIPanel(ConfigurationFilesLoader.GagePanel_Instance.CrossTrackPanel, SaveLoadMobileSettings.Current.CrossTrackPanelData);
                ConfigurationFilesLoader.GagePanel_Instance.CrossTrackPanelSize = SaveLoadMobileSettings.Current.CrossTrackPanelData.Scale;
                UIConfigCommands.Instance.ConfigCrossTrackPanel.IsEnabled = SaveLoadMobileSettings.Current.CrossTrackPanelData.IsEnabled;

                LoadUIPanel(ConfigurationFilesLoader.GagePanel_Instance.CrossCoursePanel, SaveLoadMobileSettings.Current.CrossCourseData);
                ConfigurationFilesLoader.GagePanel_Instance.CrossCourseSize = SaveLoadMobileSettings.Current.CrossCourseData.Scale;
                UIConfigCommands.Instance.ConfigCrossCoursePanel.IsEnabled = SaveLoadMobileSettings.Current.CrossCourseData.IsEnabled;
                LoadUIPanel(ConfigurationFilesLoader.GagePanel_Instance.CourseDeviationPanel, SaveLoadMobileSettings.Current.CourseDeviationData);
                ConfigurationFilesLoader.GagePanel_Instance.CourseDeviationSize = SaveLoadMobileSettings.Current.CourseDeviationData.Scale;
                UIConfigCommands.Instance.ConfigCourseDeviationPanel.IsEnabled = SaveLoadMobileSettings.Current.CourseDeviationData.IsEnabled;
                LoadUIPanel(ConfigurationFilesLoader.GagePanel_Instance.AltitudeDeviationPanel, SaveLoadMobileSettings.Current.AltitudeDeviationData);
                ConfigurationFilesLoader.GagePanel_Instance.AltitudeDeviationSize = SaveLoadMobileSettings.Current.AltitudeDeviationData.Scale;
                UIConfigCommands.Instance.ConfigAltitudeDeviationPanel.IsEnabled = SaveLoadMobileSettings.Current.AltitudeDeviationData.IsEnabled;
            }
        }


        /// <summary>
        /// Changes the given record and returns that same instance, so the caller's assignment
        /// stores it again. Only localScale.x is kept, so a panel scaled (2, 3, 1) is saved as 2.
        /// activeSelf records the panel's own flag, not whether a parent hides it.
        /// </summary>
        private static PanelData SaveUIPanel(GameObject panel, PanelData data)
        {
            data.X = panel.transform.localPosition.x;
            data.Y = panel.transform.localPosition.y;
            data.Z = panel.transform.localPosition.z;
            data.Scale = panel.transform.localScale.x;
            data.IsEnabled = panel.activeSelf;
            return data;
        }

        /// <summary>
        /// Rebuilds the local position from X, Y and Z and hands it, with the scale and visibility,
        /// to the current panel setting's SetupPanel.
        /// </summary>
        private static void LoadUIPanel(GameObject panel, PanelData data)
        {
            ConfigurationFilesLoader.Instance.CurrentPanelSetting.PanelInfoContainer.SetupPanel(panel, new Vector3(data.X, data.Y, data.Z), data.Scale, data.IsEnabled);
        }


    }
}
