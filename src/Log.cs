/*
 * Static wrappers that pass lines to the ManualLogSource handed to Init. Before Init, or after
 * Init with null, every call does nothing because of the null-conditional calls.
 */
using BepInEx.Logging;

namespace MadaraMod
{
    // The mod's log lines, through the plug-in's logger (set by the plug-in's Awake).
    public static class Log
    {
        private static ManualLogSource logger;

        public static void Init(ManualLogSource source) => logger = source;
        public static void Debug(object data) => logger?.LogDebug(data);
        public static void Info(object data) => logger?.LogInfo(data);
        public static void Warning(object data) => logger?.LogWarning(data);
        public static void Error(object data) => logger?.LogError(data);
        public static void ErrorAssetBundle(string assetName, string bundleName) => Error("failed to load " + assetName + " from the asset bundle " + bundleName);
    }
}
