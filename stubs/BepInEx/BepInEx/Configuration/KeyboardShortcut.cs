// Stand-in for BepInEx.Configuration.KeyboardShortcut: a main key with modifiers, read through UnityEngine.Input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BepInEx.Configuration
{
    public partial struct KeyboardShortcut : IEquatable<KeyboardShortcut>
    {
        public static readonly KeyboardShortcut Empty = new KeyboardShortcut();
        readonly KeyCode[] keys;

        public KeyboardShortcut(KeyCode mainKey, params KeyCode[] modifiers) : this(new[] { mainKey }.Concat(modifiers ?? new KeyCode[0]).ToArray())
        {
            if (mainKey == KeyCode.None && keys.Length > 1) throw new ArgumentException("Can't set mainKey to KeyCode.None if there are any modifiers");
        }
        KeyboardShortcut(KeyCode[] all)
        {
            keys = all.Length == 0 || all[0] == KeyCode.None ? new[] { KeyCode.None }
                : new[] { all[0] }.Concat(all.Skip(1).Distinct().Where(k => k != all[0]).OrderBy(k => (int)k)).ToArray();
        }

        public KeyCode MainKey => keys != null && keys.Length > 0 ? keys[0] : KeyCode.None;
        public IEnumerable<KeyCode> Modifiers => keys?.Skip(1) ?? Enumerable.Empty<KeyCode>();

        public static KeyboardShortcut Deserialize(string str)
        {
            try
            {
                return new KeyboardShortcut(str.Split(new[] { ' ', '+', ',', ';', '|' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(x => (KeyCode)Enum.Parse(typeof(KeyCode), x)).ToArray());
            }
            catch (SystemException e)
            {
                BepInEx.Logging.Logger.Own.LogError("Failed to read keybind from settings: " + e.Message);
                return Empty;
            }
        }
        public string Serialize() => keys == null ? "" : string.Join(" + ", keys.Select(k => k.ToString()));

        public bool IsDown() => MainKey != KeyCode.None && Input.GetKeyDown(MainKey) && ModifiersHeld();
        /// <summary>
        /// Extra held keys don't block the shortcut here, unlike BepInEx, which fails when a Shift,
        /// Ctrl, Alt or similar key that isn't part of the shortcut is held.
        /// </summary>
        bool ModifiersHeld() => Modifiers.All(Input.GetKey);

        public override string ToString() => MainKey == KeyCode.None ? "Not set" : Serialize();
        public bool Equals(KeyboardShortcut o) => MainKey == o.MainKey && Modifiers.SequenceEqual(o.Modifiers);
        public override bool Equals(object o) => o is KeyboardShortcut k && Equals(k);
        public override int GetHashCode() => MainKey == KeyCode.None ? 0 : keys.Aggregate(keys.Length, (h, k) => h * 31 + (int)k);
    }
}
