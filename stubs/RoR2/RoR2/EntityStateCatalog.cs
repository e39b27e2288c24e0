// Stand-in for the game's EntityStateCatalog: the registered entity state types, and states made from them.
using System;
using System.Collections.Generic;

namespace RoR2
{
    public static partial class EntityStateCatalog
    {
        static readonly List<Type> types = new List<Type>();
        public static IReadOnlyList<Type> stateTypes => types;

        public static void SetStateTypes(Type[] newStateTypes) { types.Clear(); foreach (var t in newStateTypes) if (t != null && !types.Contains(t)) types.Add(t); }
    }
}
