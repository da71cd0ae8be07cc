/*
 * Holds the plugin's identifier, display name and version strings, plus a constant holding the
 * credits text.
 */
namespace NewCardsMod
{
	public static class PluginInfo
	{
		public const string PLUGIN_GUID = "TaldeRaMod";
		public const string PLUGIN_NAME = "TaldeRaMod";
		public const string PLUGIN_VERSION = "2.0.0";
	}

	public static class ModCredits
	{
		public const string SpecialThanks = "Special thanks to Rowan Ashby for providing the 'BloodActivatedAbility' base class.";
	}
}
