namespace NetSimControlLibrary
{
    /// <summary>
    /// String values are the names stored in the user-settings file. Renaming a value breaks
    /// lookups of settings already saved under the old name.
    /// </summary>
    public static class UserSettingsKey
    {
        /// <summary>
        /// static readonly rather than const, so callers read the value at runtime instead of
        /// having it copied in at compile time.
        /// </summary>
        public static readonly string BaseDirectoryKey = "BaseDirectory";
        public static readonly string IOPathKey = "IOPath";
        public static readonly string APPDataPathKey = "AppDataPath";
        public static readonly string ProductNameKey = "ProductName";
        public static readonly string VersionTypeKey = "VersionType";
        public static readonly string LongVersionTypeKey = "LongVersionType";
        public static readonly string MajorVersionKey = "MajorVersion";
        public static readonly string MinorVersionKey = "MinorVersion";
        public static readonly string BuildNumberKey = "BuildNumber";
        public static readonly string PlatformKey = "Platform";
        public static readonly string TileFileKey = "TileFile";
        public static readonly string SimulationExampleKey = "SimulationExample";
        public static readonly string ExperimentExampleKey = "ExperimentExample";
        /// <summary>
        /// Several values differ from their field names (LicenseServerAddress,
        /// ConnectionValidatorXml, IPAddressDataBaseXml with a capital B). Search stored files by
        /// value, not by field name.
        /// </summary>
        public static readonly string LicenseServerKey = "LicenseServerAddress";
        public static readonly string LicenseHostKey = "LicenseHostName";
        public static readonly string LicensePortKey = "LicensePortNumber";
        public static readonly string ComponentLicenseKey = "ComponentLicense";
        public static readonly string AddonLicenseKey = "AddOnLicense";
        public static readonly string CurrentWorkspaceKey = "CurrentWorkspace";
        public static readonly string CurrentWorkspacePathKey = "CurrentWorkspacePath";
        /// <summary>
        /// User settings key for the defining RLM diagnostic file
        /// </summary>
        public static readonly string RLMDiagFileKey = "RLMDiagFile";
        public static readonly string LicenseErrorMsgKey = "LicenseErrorMsg";

        /// <summary>Key to Read the Main window Icon Path from usersetting file</summary> 
        public static readonly string RibbonMainIconKey = "RibbonMainIcon";
        /// <summary>Key to Read the Application Menu Icon Path  from usersetting file</summary> 
        public static readonly string RibbonApplicationIconKey = "RibbonApplicationIcon";

        /// <summary>Key to Read the Statistics Menu Icon Path  from usersetting file</summary> 
        public static readonly string RibbonStatisticsIconKey = "RibbonStatisticsIcon";
        public static readonly string ConnectionValidatorFileKey = "ConnectionValidatorXml";
        /// <summary>
        /// Key for IPaddress database file
        /// </summary>
        public static readonly string IPAddressDatabaseFileKey = "IPAddressDataBaseXml";
    }
}
