// Stand-in for UnityEngine.Networking.NetworkWriter: writes values into a queue a NetworkReader replays.
using System.Collections.Generic;

namespace UnityEngine.Networking;

public partial class NetworkWriter
{
    internal readonly Queue<object> q = new Queue<object>();
    public NetworkWriter() { }
    public void Write(GameObject v) => q.Enqueue(v);
    public void Write(Vector3 v) => q.Enqueue(v);
    public void Write(Quaternion v) => q.Enqueue(v);
    public void Write(int v) => q.Enqueue(v);
    public void Write(uint v) => q.Enqueue(v);
    public void Write(byte v) => q.Enqueue(v);
    public void Write(float v) => q.Enqueue(v);
    public void Write(bool v) => q.Enqueue(v);
    public void Write(string v) => q.Enqueue(v);
    public void Write(NetworkInstanceId v) => q.Enqueue(v);
    public void WritePackedUInt32(uint v) => q.Enqueue(v);
}
