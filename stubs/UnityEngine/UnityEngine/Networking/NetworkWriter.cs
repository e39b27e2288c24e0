// Stand-in for UnityEngine.Networking.NetworkWriter: writes values into a queue a NetworkReader replays.
using System.Collections.Generic;

namespace UnityEngine.Networking;

public partial class NetworkWriter
{
    internal readonly Queue<object> q = new Queue<object>();
    public void Write(GameObject v) => q.Enqueue(v);
    public void Write(Vector3 v) => q.Enqueue(v);
    public void Write(int v) => q.Enqueue(v);
}
