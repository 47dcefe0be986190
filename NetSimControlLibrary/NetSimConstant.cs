/*
 * Holds fixed file names, a default license port and string keys shared across the library.
 */
namespace NetSimControlLibrary
{
    public static class NetSimConstant
    {
        public static readonly string DefaultLicensePort = "5053";
        public static readonly string ExperimentInfoFileName = "ExperimentInfo.xml";
        public static readonly string ScenarioFileName = "A_Scenario.png";
        public static readonly string SolutionFileName = "NetSim.sln";

        /// <summary>
        /// Constant for storing TilesList in RunTimeSettings
        /// </summary>
        public static readonly string TilesListObj = "TilesListObj";
        /// <summary>
        /// Like TilesListObj above, these are key names under which whole objects are stored.
        /// </summary>
        public static readonly string WorkspaceList = "WorkspaceListObject";
        public static readonly string ExperimentList = "CurrentExperimentListObj";
        public static readonly string SimulationExampleModel = "SimulationExampleModelObj";
        public static readonly string ExperimentExampleModel = "ExperimentExampleModelObj";
        public static readonly string LicenseSettingsModel = "LicenseSettingsModelObj";
    }
}
