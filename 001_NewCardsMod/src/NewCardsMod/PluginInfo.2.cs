/*
 * Holds the constant identifier, display name and version string used for the plugin.
 */
using BepInEx;
using UnityEngine;
using InscryptionAPI.Card;
using InscryptionAPI.Helpers;

namespace NewCardsMod
{
	public static class PluginInfo
	{
		public const string PLUGIN_GUID = "TaldeRaMod";
		public const string PLUGIN_NAME = "TaldeRaMod";
		public const string PLUGIN_VERSION = "2.0.0";
	} 
}
