// Stand-in for UnityEngine.Component: a part of a GameObject; lookups go through its object.
namespace UnityEngine;

public partial class Component : Object
{
    internal GameObject go;
    public GameObject gameObject => go;
    public Transform transform => go?.transform;
    internal void Kill()
    {
        if (this is Behaviour b) { b.Sync(false); if (b.awoken) PlayerLoop.Send(b, 7); }
        destroyed = true; go.comps.Remove(this); PlayerLoop.Forget(this);
    }
    public T GetComponent<T>() => go.GetComponent<T>();
    public T[] GetComponents<T>() => go.GetComponents<T>();
    public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
    public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
    public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
}
