/*
 * Holds string keys: one for a selected network value and, in MainWindowTabName, the names of main
 * window panels.
 */
namespace NetSimControlLibrary
{
    public static class RunTimeSettingsKey
    {
        public static readonly string SelectedNetworkKey="Selected_Network";
    }

    public static class MainWindowTabName
    {
        public static readonly string NewSimulationTile = "MainTilePanel";
        public static readonly string LegacyTilePanel = "LegacyTilePanel";
        public static readonly string WorkspaceListPanel = "WorkspaceList";
        public static readonly string ExperimentListPanel = "YourWork";
    }
}
