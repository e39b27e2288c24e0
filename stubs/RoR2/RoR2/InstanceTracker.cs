// Stand-in for the game's InstanceTracker: live instances of a component type, added on enable.
using System.Collections.Generic;

namespace RoR2
{
    public static partial class InstanceTracker
    {
        static class Store<T> { public static readonly List<T> list = new List<T>(); }

        public static List<T> GetInstancesList<T>() => Store<T>.list;
        public static void Add<T>(T instance) { if (!Store<T>.list.Contains(instance)) Store<T>.list.Add(instance); }
        public static void Remove<T>(T instance) => Store<T>.list.Remove(instance);
    }
}
