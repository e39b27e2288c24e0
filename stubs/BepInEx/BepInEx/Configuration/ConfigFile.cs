// Stand-in for BepInEx.Configuration.ConfigFile: binds settings to a .cfg file, writing and reading it back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BepInEx.Configuration
{
    public partial class ConfigFile
    {
        readonly Dictionary<ConfigDefinition, ConfigEntryBase> entries = new Dictionary<ConfigDefinition, ConfigEntryBase>();
        public Dictionary<ConfigDefinition, string> OrphanedEntries { get; } = new Dictionary<ConfigDefinition, string>();
        readonly BepInPlugin owner;
        bool loading;
        public string ConfigFilePath { get; }
        public bool SaveOnConfigSet { get; set; } = true;

        public ConfigFile(string configPath, bool saveOnInit, BepInPlugin ownerMetadata)
        {
            ConfigFilePath = Path.GetFullPath(configPath);
            owner = ownerMetadata;
            if (File.Exists(ConfigFilePath)) Reload();
            else if (saveOnInit) Save();
        }

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
            => Bind(new ConfigDefinition(section, key), defaultValue, new ConfigDescription(description));
        public ConfigEntry<T> Bind<T>(ConfigDefinition definition, T defaultValue, ConfigDescription configDescription = null)
        {
            if (!TomlTypeConverter.CanConvert(typeof(T)))
                throw new ArgumentException($"Type {typeof(T)} is not supported by the config system.");
            if (entries.TryGetValue(definition, out var old)) return (ConfigEntry<T>)old;
            var entry = new ConfigEntry<T>(this, definition, defaultValue, configDescription);
            entries[definition] = entry;
            if (OrphanedEntries.TryGetValue(definition, out var text))
            {
                loading = true;
                try { entry.SetSerializedValue(text); } finally { loading = false; }
                OrphanedEntries.Remove(definition);
            }
            if (SaveOnConfigSet) Save();
            return entry;
        }

        public void Reload()
        {
            loading = true;
            try
            {
                OrphanedEntries.Clear();
                string section = "";
                foreach (string raw in File.ReadAllLines(ConfigFilePath))
                {
                    string line = raw.Trim();
                    if (line.StartsWith("#")) continue;
                    if (line.StartsWith("[") && line.EndsWith("]")) { section = line.Substring(1, line.Length - 2); continue; }
                    string[] kv = line.Split(new[] { '=' }, 2);
                    if (kv.Length != 2) continue;
                    var d = new ConfigDefinition(section, kv[0].Trim());
                    if (entries.TryGetValue(d, out var e)) e.SetSerializedValue(kv[1].Trim());
                    else OrphanedEntries[d] = kv[1].Trim();
                }
            }
            finally { loading = false; }
        }

        public void Save()
        {
            string dir = Path.GetDirectoryName(ConfigFilePath);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            var rows = entries.Select(x => (d: x.Key, e: x.Value, v: (string)null))
                .Concat(OrphanedEntries.Select(x => (d: x.Key, e: (ConfigEntryBase)null, v: x.Value)));
            using (var w = new StreamWriter(ConfigFilePath, false))
            {
                if (owner != null)
                {
                    w.WriteLine($"## Settings file was created by plugin {owner.Name} v{owner.Version}");
                    w.WriteLine($"## Plugin GUID: {owner.GUID}");
                    w.WriteLine();
                }
                foreach (var section in rows.GroupBy(x => x.d.Section).OrderBy(x => x.Key, StringComparer.Ordinal))
                {
                    w.WriteLine($"[{section.Key}]");
                    foreach (var r in section)
                    {
                        w.WriteLine();
                        r.e?.WriteDescription(w);
                        w.WriteLine($"{r.d.Key} = {(r.e != null ? r.e.GetSerializedValue() : r.v)}");
                    }
                    w.WriteLine();
                }
            }
        }

        /// <summary>
        /// BepInEx also raises its SettingChanged event here; this stub only saves.
        /// </summary>
        internal void OnSettingChanged() { if (SaveOnConfigSet && !loading) Save(); }
    }
}
