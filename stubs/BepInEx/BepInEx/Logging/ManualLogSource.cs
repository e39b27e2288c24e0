// Stand-in for BepInEx.Logging: log sources that raise onLog(source, level, message) for the host.
using System;

namespace BepInEx.Logging
{
    [Flags]
    public enum LogLevel { None = 0, Fatal = 1, Error = 2, Warning = 4, Message = 8, Info = 16, Debug = 32, All = 63 }

    public partial class ManualLogSource
    {
        public static event Action<string, string, string> onLog;
        public string SourceName { get; }
        public ManualLogSource(string sourceName) { SourceName = sourceName; }
        public void Log(LogLevel level, object data) => onLog?.Invoke(SourceName, level.ToString(), data?.ToString() ?? "");
        public void LogError(object data) => Log(LogLevel.Error, data);
        public void LogWarning(object data) => Log(LogLevel.Warning, data);
        public void LogInfo(object data) => Log(LogLevel.Info, data);
        public void LogDebug(object data) => Log(LogLevel.Debug, data);
    }

    public static partial class Logger
    {
        /// <summary>
        /// Unlike BepInEx, the new source is not added to any list of sources, so its messages
        /// reach only onLog subscribers.
        /// </summary>
        public static ManualLogSource CreateLogSource(string sourceName) => new ManualLogSource(sourceName);
        internal static readonly ManualLogSource Own = new ManualLogSource("BepInEx");
    }
}
