// Stand-in for UnityEngine.Networking.NetworkReader: reads back, in order, what a NetworkWriter wrote.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking;

public partial class NetworkReader
{
    readonly Queue<object> q;
    T R<T>()
    {
        object v = q.Dequeue();
        return v is T t ? t : v == null ? default : (T)Convert.ChangeType(v, typeof(T));
    }
    public GameObject ReadGameObject() => R<GameObject>();
    public Vector3 ReadVector3() => R<Vector3>();
    public int ReadInt32() => R<int>();
}
