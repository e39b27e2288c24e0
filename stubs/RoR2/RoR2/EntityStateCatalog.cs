// Stand-in for the game's EntityStateCatalog: the registered entity state types, and states made from them.
using System;
using System.Collections.Generic;
using EntityStates;

namespace RoR2
{
    public static partial class EntityStateCatalog
    {
        static readonly List<Type> types = new List<Type>();
        public static IReadOnlyList<Type> stateIndexToType => types;
        public static IReadOnlyList<Type> stateTypes => types;

        public static void SetStateTypes(Type[] newStateTypes) { types.Clear(); foreach (var t in newStateTypes) if (t != null && !types.Contains(t)) types.Add(t); }
        public static int GetStateIndex(Type entityStateType) => types.IndexOf(entityStateType);
        public static EntityState InstantiateState(Type stateType) => stateType != null && typeof(EntityState).IsAssignableFrom(stateType) ? (EntityState)Activator.CreateInstance(stateType) : null;
        public static EntityState InstantiateState(int stateIndex) => stateIndex >= 0 && stateIndex < types.Count ? InstantiateState(types[stateIndex]) : null;
        public static EntityState InstantiateState(SerializableEntityStateType serializableStateType) => InstantiateState(serializableStateType.stateType);
        public static EntityState InstantiateState(ref SerializableEntityStateType serializableStateType) => InstantiateState(serializableStateType.stateType);
    }
}
