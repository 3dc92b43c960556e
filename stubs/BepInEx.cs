// Plain stand-in for the BepInEx loader: the plug-in attribute, its base class and its log.
using System;
using System.Reflection;
using BepInEx.Logging;

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        /// <summary>
        /// The guid and version arguments are ignored here, while the real attribute keeps them as
        /// its GUID and Version properties.
        /// </summary>
        public BepInPlugin(string guid, string name, string version)
        {
            Name = name;
        }
        public string Name { get; }
    }

    /// <summary>
    /// Unlike BepInEx's base class, which derives from MonoBehaviour, this one is plain, so a
    /// plug-in can be made with new.
    /// </summary>
    public abstract class BaseUnityPlugin
    {
        protected ManualLogSource Logger { get; }
        protected BaseUnityPlugin()
        {
            Logger = new ManualLogSource(GetType().GetCustomAttribute<BepInPlugin>().Name);
        }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource(string name)
    {
        public void LogInfo(object data)
        {
            // Messages go straight to the console instead of through BepInEx's log listeners.
            Console.WriteLine($"[Info: {name}] {data}");
        }
        public void LogWarning(object data)
        {
            Console.WriteLine($"[Warning: {name}] {data}");
        }
    }
}
