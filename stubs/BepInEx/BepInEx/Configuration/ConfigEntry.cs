// Stand-in for BepInEx.Configuration.ConfigEntry<T>: a typed setting that saves its file when it changes.
using System.Collections.Generic;

namespace BepInEx.Configuration
{
    public partial class ConfigEntry<T> : ConfigEntryBase
    {
        T value;
        internal ConfigEntry(ConfigFile file, ConfigDefinition definition, T defaultValue, ConfigDescription description)
            : base(file, definition, typeof(T), defaultValue, description) { value = defaultValue; }
        public T Value
        {
            get => value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                // Unlike BepInEx, no SettingChanged event is raised here and no acceptable-value
                // clamping is applied.
                ConfigFile.OnSettingChanged();
            }
        }
        public override object BoxedValue { get => Value; set => Value = (T)value; }
    }
}
