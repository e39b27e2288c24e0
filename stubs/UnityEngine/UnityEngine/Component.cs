// Stand-in for UnityEngine.Component: a part of a GameObject; lookups go through its object.
using System;

namespace UnityEngine;

public partial class Component : Object
{
    internal GameObject go;
    public GameObject gameObject => go;
    public Transform transform => go?.transform;
    public string tag { get => go.tag; set => go.tag = value; }
    public bool CompareTag(string t) => go.tag == t;
    internal void Kill()
    {
        if (this is Behaviour b) { b.Sync(false); if (b.awoken) PlayerLoop.Send(b, 7); }
        destroyed = true; go.comps.Remove(this); PlayerLoop.Forget(this);
    }
    public T GetComponent<T>() => go.GetComponent<T>();
    public Component GetComponent(Type t) => go.GetComponent(t);
    public bool TryGetComponent<T>(out T component) => go.TryGetComponent(out component);
    public T[] GetComponents<T>() => go.GetComponents<T>();
    public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
    public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
    public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    public T GetComponentInParent<T>(bool includeInactive) => go.GetComponentInParent<T>(includeInactive);
    public T[] GetComponentsInParent<T>(bool includeInactive = false) => go.GetComponentsInParent<T>(includeInactive);
}
