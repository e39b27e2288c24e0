// Stand-in for UnityEngine.Networking.NetworkInstanceId: a net object id (0 = invalid).
namespace UnityEngine.Networking;

public partial struct NetworkInstanceId : System.IEquatable<NetworkInstanceId>
{
    public NetworkInstanceId(uint value) { Value = value; }
    public uint Value { get; }
    public bool Equals(NetworkInstanceId o) => Value == o.Value;
    public override bool Equals(object o) => o is NetworkInstanceId n && n.Value == Value;
    public override int GetHashCode() => (int)Value;
    public override string ToString() => Value.ToString();
}
