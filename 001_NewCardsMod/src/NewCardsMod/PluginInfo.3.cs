namespace NewCardsMod
{
    /// <summary>
    /// Plugin information constants for the mod
    /// </summary>
    public static class PluginInfo
    {
        /// <summary>
        /// Plugin GUID
        /// </summary>
        public const string PLUGIN_GUID = "TaldeRaMod";

        /// <summary>
        /// Plugin name
        /// </summary>
        public const string PLUGIN_NAME = "TaldeRaMod";

        /// <summary>
        /// Plugin version
        /// </summary>
        public const string PLUGIN_VERSION = "2.0.0";
    }
}
