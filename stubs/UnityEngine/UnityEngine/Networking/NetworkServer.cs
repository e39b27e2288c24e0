// Stand-in for UnityEngine.Networking.NetworkServer: a single process that is always the server.
namespace UnityEngine.Networking;

public static partial class NetworkServer
{
    public static bool active { get; set; } = true;
    public static GameObject FindLocalObject(NetworkInstanceId id) => NetworkIdentity.Find(id);
}
