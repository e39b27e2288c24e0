// Stand-in for BepInEx.Configuration.ConfigEntryBase, ConfigDefinition, ConfigDescription and the value converter.
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace BepInEx.Configuration
{
    public abstract partial class ConfigEntryBase
    {
        protected ConfigEntryBase(ConfigFile configFile, ConfigDefinition definition, Type settingType, object defaultValue, ConfigDescription configDescription)
        {
            ConfigFile = configFile; Definition = definition; SettingType = settingType; DefaultValue = defaultValue;
            Description = configDescription ?? ConfigDescription.Empty;
        }
        public ConfigFile ConfigFile { get; }
        public ConfigDefinition Definition { get; }
        public ConfigDescription Description { get; }
        public Type SettingType { get; }
        public object DefaultValue { get; }
        public abstract object BoxedValue { get; set; }
        public string GetSerializedValue() => TomlTypeConverter.ConvertToString(BoxedValue, SettingType);
        public void SetSerializedValue(string value)
        {
            try { BoxedValue = TomlTypeConverter.ConvertToValue(value, SettingType); }
            catch (Exception e) { Logging.Logger.Own.LogWarning($"Config value of setting \"{Definition}\" could not be parsed and will be ignored. Reason: {e.Message}; Value: {value}"); }
        }
        public void WriteDescription(StreamWriter writer)
        {
            if (!string.IsNullOrEmpty(Description.Description)) writer.WriteLine("## " + Description.Description.Replace("\n", "\n## "));
            writer.WriteLine("# Setting type: " + SettingType.Name);
            writer.WriteLine("# Default value: " + TomlTypeConverter.ConvertToString(DefaultValue, SettingType));
            if (!SettingType.IsEnum) return;
            writer.WriteLine("# Acceptable values: " + string.Join(", ", Enum.GetNames(SettingType)));
            if (SettingType.IsDefined(typeof(FlagsAttribute), false))
                writer.WriteLine("# Multiple values can be set at the same time by separating them with , (e.g. Debug, Warning)");
        }
    }

    public sealed partial class ConfigDefinition : IEquatable<ConfigDefinition>
    {
        /// <summary>
        /// Section and key are not checked here, unlike BepInEx, whose constructor throws
        /// ArgumentException on characters such as =, newlines, quotes or brackets.
        /// </summary>
        public ConfigDefinition(string section, string key) { Section = section; Key = key; }
        public string Section { get; }
        public string Key { get; }
        public bool Equals(ConfigDefinition o) => o != null && Section == o.Section && Key == o.Key;
        public override bool Equals(object o) => Equals(o as ConfigDefinition);
        public override int GetHashCode() => (Section + "\n" + Key).GetHashCode();
        public override string ToString() => Section + "." + Key;
    }

    public partial class ConfigDescription
    {
        public static ConfigDescription Empty { get; } = new ConfigDescription("");
        /// <summary>
        /// The tags are dropped and no acceptable-value range can be given, unlike BepInEx, whose
        /// ConfigDescription keeps both and lists the acceptable values in the written file.
        /// </summary>
        public ConfigDescription(string description, params object[] tags) { Description = description ?? ""; }
        public string Description { get; }
    }

    public static partial class TomlTypeConverter
    {
        /// <summary>
        /// Color, vector and quaternion settings are not convertible in this stub, though BepInEx
        /// supports them.
        /// </summary>
        public static bool CanConvert(Type t) => t == typeof(string) || t == typeof(KeyboardShortcut) || t.IsEnum || t.IsPrimitive || t == typeof(decimal);
        public static string ConvertToString(object value, Type t)
        {
            if (t == typeof(string)) return Escape((string)value);
            if (t == typeof(bool)) return value.ToString().ToLowerInvariant();
            if (t == typeof(KeyboardShortcut)) return ((KeyboardShortcut)value).Serialize();
            if (t.IsEnum) return value.ToString();
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
        public static object ConvertToValue(string value, Type t)
        {
            if (t == typeof(string)) return Unescape(value);
            if (t == typeof(bool)) return bool.Parse(value);
            if (t == typeof(KeyboardShortcut)) return KeyboardShortcut.Deserialize(value);
            if (t.IsEnum) return Enum.Parse(t, value, true);
            return Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
        }
        const string Plain = "\\\0\a\b\t\n\v\f\r\"", Coded = "\\0abtnvfr\"";
        static string Escape(string s)
        {
            var b = new StringBuilder();
            foreach (char c in s ?? "") { int i = Plain.IndexOf(c); if (i < 0) b.Append(c); else b.Append('\\').Append(Coded[i]); }
            return b.ToString();
        }
        static string Unescape(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                int k = s[i] == '\\' && i + 1 < s.Length ? Coded.IndexOf(s[i + 1]) : -1;
                if (k < 0) b.Append(s[i]); else { b.Append(Plain[k]); i++; }
            }
            return b.ToString();
        }
    }
}
