// Stand-in for UnityEngine.ScriptableObject: data assets; CreateInstance runs Awake and OnEnable.
using System;

namespace UnityEngine;

public partial class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
    public static ScriptableObject CreateInstance(Type t)
    {
        var s = (ScriptableObject)Activator.CreateInstance(t, true);
        s._name = "";
        PlayerLoop.Send(s, 0); PlayerLoop.Send(s, 1);
        return s;
    }
}
