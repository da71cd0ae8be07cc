// The loader's part and no more: finds the plugin classes in the DLLs of a folder, orders them so
// that a dependency loads first, refuses a plugin whose hard dependency is missing, and creates
// each plugin and calls its Awake as the loader does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx;
using UnityEngine;

namespace Host
{
    public static class PluginLoader
    {
        /// <summary>
        /// Pairs a plugin's BepInPlugin attribute with the component made for it; Instance is still
        /// null when beforeAwake receives it.
        /// </summary>
        public class LoadedPlugin
        {
            public BepInPlugin Info;
            public BaseUnityPlugin Instance;
        }

        /// <summary>Loads every plugin of the folder's DLLs, except those whose GUID is in skip.</summary>
        public static List<LoadedPlugin> LoadAll(string folder, ICollection<string> skip = null, Action<LoadedPlugin> beforeAwake = null, Action<LoadedPlugin> afterAwake = null)
        {
            // Set before any DLL is loaded, so it already names this folder when each plugin's
            // Awake runs.
            Paths.PluginPath = folder;
            var found = new Dictionary<string, Type>();
            foreach (string dll in Directory.GetFiles(folder, "*.dll"))
            {
                Type[] types;
                // A DLL that fails to load, or whose types cannot all be read, is skipped whole
                // without any message.
                try { types = Assembly.LoadFrom(dll).GetTypes(); }
                catch (Exception) { continue; }
                foreach (Type type in types.Where(t => typeof(BaseUnityPlugin).IsAssignableFrom(t) && !t.IsAbstract))
                {
                    var info = type.GetCustomAttribute<BepInPlugin>();
                    // Keyed by GUID, so when two DLLs declare the same GUID, the one found later
                    // replaces the earlier one.
                    if (info != null && (skip == null || !skip.Contains(info.GUID))) found[info.GUID] = type;
                }
            }

            var loaded = new List<LoadedPlugin>();
            var visiting = new HashSet<string>();
            // Plugins are started in GUID order, except where a dependency pulls a plugin ahead of
            // its turn.
            foreach (string guid in found.Keys.OrderBy(g => g)) Load(guid, found, loaded, visiting, beforeAwake, afterAwake);
            return loaded;
        }

        private static bool Load(string guid, Dictionary<string, Type> found, List<LoadedPlugin> loaded, HashSet<string> visiting,
            Action<LoadedPlugin> beforeAwake, Action<LoadedPlugin> afterAwake)
        {
            // True for a plugin already created, so a dependency shared by several plugins is made
            // only once.
            if (loaded.Any(p => p.Info.GUID == guid)) return true;
            // False for a GUID that was never found or was skipped, and for one already being
            // visited, which ends a dependency cycle. Visiting is never cleared.
            if (!found.TryGetValue(guid, out Type type) || !visiting.Add(guid)) return false;
            var info = type.GetCustomAttribute<BepInPlugin>();
            foreach (var dependency in type.GetCustomAttributes<BepInDependency>())
            {
                // Dependencies load first, recursively. A missing soft dependency is passed over
                // and the plugin still loads.
                bool present = Load(dependency.DependencyGUID, found, loaded, visiting, beforeAwake, afterAwake);
                if (!present && dependency.Flags == BepInDependency.DependencyFlags.HardDependency)
                {
                    Debug.LogError($"Could not load [{info.Name} {info.Version}] because it has a missing dependency: {dependency.DependencyGUID}");
                    // Removed so that any later plugin depending on this one finds it missing as
                    // well.
                    found.Remove(guid);
                    return false;
                }
            }

            var plugin = new LoadedPlugin { Info = info };
            beforeAwake?.Invoke(plugin);
            plugin.Instance = (BaseUnityPlugin)new GameObject(info.Name).AddComponent(type);
            // Awake is looked up by reflection, public or not, and called with no arguments; when
            // no Awake is found, nothing is called.
            type.GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.Invoke(plugin.Instance, null);
            // Added only after Awake returns, so a plugin whose Awake throws is neither listed nor
            // passed to afterAwake, and the exception leaves LoadAll.
            loaded.Add(plugin);
            afterAwake?.Invoke(plugin);
            return true;
        }
    }
}
