// Stand-in for UnityEngine.Animator: keeps its parameters and settings (no controller, no states).
using System.Collections.Generic;

namespace UnityEngine;

public partial class Animator : Behaviour
{
    readonly Dictionary<int, object> v = new Dictionary<int, object>();
    public RuntimeAnimatorController runtimeAnimatorController { get; set; }
    public AnimatorControllerParameter[] parameters { get; set; } = new AnimatorControllerParameter[0];
    public float speed { get; set; } = 1;
    public static int StringToHash(string n)
    {
        uint h = 2166136261;
        foreach (char c in n) h = (h ^ c) * 16777619;
        return (int)h;
    }
    T Get<T>(int id) => v.TryGetValue(id, out var o) && o is T t ? t : default;
    public void SetFloat(int id, float f) => v[id] = f;
    public void SetFloat(string n, float f) => v[StringToHash(n)] = f;
    public float GetFloat(string n) => Get<float>(StringToHash(n));
    public int GetLayerIndex(string n) => -1;
    public bool HasState(int layer, int hash) => false;
    public void Play(string s, int layer = -1, float t = float.NegativeInfinity) { }
    public void Update(float dt) { }
}
