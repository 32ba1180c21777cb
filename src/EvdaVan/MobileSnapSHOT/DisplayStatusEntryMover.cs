using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace EvdaVan.MobileSnapSHOT
{
    /// <summary>
    /// An editor that allows the installer to move name / value entries in
    /// the display panels to different locations while in a constant presence
    /// of context from another application.
    /// </summary>
    public class DisplayStatusEntryMover
    {
        public static List<DisplayStatusEntry> statusEntries;
        public static StreamWriter entryPositionFile;
        public static DisplayStatusEntry selectedEntry = null;
        private static bool lockMode = false;
        private static bool snapToGrid = true;
        private static GUIStyle displayStyle = new GUIStyle();

        public static Vector3 guiInputPosition;
        public enum ValidGuiInputStates { Unselect, Select, Drag };
        public static ValidGuiInputStates guiInputState;

        public static void initializeEntries()
        {
            // This can be null when no display panel stream has arrived. An empty list is then
            // published globally, so the name lookups that walk that list find nothing.
            statusEntries = DisplayStatusEntry.loadDisplayPanelFromFile() ?? new List<DisplayStatusEntry>();
            
            // The mover and the global lookups share this one list instance, so visibility changes
            // made through either one are seen by both.
            GlobalVariables.displayStatusEntries = statusEntries;      
        }
    }
}
