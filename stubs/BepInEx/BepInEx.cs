// Stand-in for the BepInEx loader: the plugin base class with its logger, the plugin and
// dependency attributes, and the plugin folder that the API replacement searches for images.
using System;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public string GUID { get; }
        public string Name { get; }
        public Version Version { get; }

        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
            this.Version = new Version(Version);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public enum DependencyFlags { HardDependency = 1, SoftDependency = 2 }

        public string DependencyGUID { get; }
        public DependencyFlags Flags { get; }

        public BepInDependency(string DependencyGUID, DependencyFlags Flags = DependencyFlags.HardDependency)
        {
            this.DependencyGUID = DependencyGUID;
            this.Flags = Flags;
        }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin()
        {
            var info = (BepInPlugin)Attribute.GetCustomAttribute(GetType(), typeof(BepInPlugin));
            Logger = new Logging.ManualLogSource(info?.Name ?? GetType().Name);
        }

        public Logging.ManualLogSource Logger { get; }
    }

    public static class Paths
    {
        /// <summary>Folder the plugins are loaded from; the host points it at its own folder.</summary>
        public static string PluginPath { get; set; } = AppContext.BaseDirectory;
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        public string SourceName { get; }
        public ManualLogSource(string sourceName) => SourceName = sourceName;
        public void LogInfo(object data) => Console.WriteLine($"[Info   :{SourceName}] {data}");
        public void LogWarning(object data) => Console.WriteLine($"[Warning:{SourceName}] {data}");
        public void LogError(object data) => Console.Error.WriteLine($"[Error  :{SourceName}] {data}");
    }
}

namespace BepInEx.Configuration
{
    /// <summary>The mods import this namespace and call nothing in it.</summary>
    public class ConfigFile { }
}
