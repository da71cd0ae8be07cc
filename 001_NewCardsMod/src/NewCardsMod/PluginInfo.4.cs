/*
 * Holds the plugin's identifier, display name and version as compile-time constants.
 */
using BepInEx;
namespace NewCardsMod
{
    /// <summary>
    /// Standard Plugin metadata.
    /// </summary>
    public static class PluginInfo
    {
        public const string PLUGIN_GUID = "TaldeRaMod";
        public const string PLUGIN_NAME = "TaldeRaMod";
        public const string PLUGIN_VERSION = "2.0.0";
    }
}
