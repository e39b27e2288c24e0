using BepInEx.Configuration;
using RoR2;
using UnityEngine;

namespace MadaraMod.Modules
{
    public static class Config
    {
        // The plug-in's config file, set by the plug-in before anything binds.
        public static ConfigFile file;

        // The d-pad's up and down buttons on a standard pad (the engine's JoystickButton13 and 14).
        private const KeyCode padUp = (KeyCode)343, padDown = (KeyCode)344;

        public static ConfigEntry<T> BindAndOptions<T>(string section, string name, T defaultValue, string description, bool restartRequired)
        {
            if (restartRequired) description += " (restart required)";
            return file.Bind(section, name, defaultValue, description);
        }

        // True on the frame the main key goes down with the shortcut's modifiers held.
        public static bool GetKeyPressed(KeyboardShortcut shortcut) => shortcut.IsDown();

        // True on the frame the d-pad button (up, or down) is pressed on this local user's pad.
        public static bool DPadPressed(LocalUser user, bool up) => user != null && Input.GetKeyDown(up ? padUp : padDown);

        // The short label of a key: its main key alone, written first ("X + LeftShift" and "X" both give "X"),
        // followed by the d-pad when pad is set.
        public static string KeyLabel(string key, bool pad)
        {
            string main = string.IsNullOrEmpty(key) ? "X" : key.Split('+')[0].Trim();
            if (main.StartsWith("Alpha") && main.Length > 5) main = main.Substring(5);
            return pad ? main + " / D-pad" : main;
        }
    }
}
