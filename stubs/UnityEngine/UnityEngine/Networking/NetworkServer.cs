// Stand-in for UnityEngine.Networking.NetworkServer: a single process that is always the server.
namespace UnityEngine.Networking;

public static partial class NetworkServer
{
    public static bool active { get; set; } = true;
    public static void Spawn(GameObject obj) { var i = obj ? obj.GetComponent<NetworkIdentity>() : null; if (i) _ = i.netId; }
    public static void Destroy(GameObject obj) => Object.Destroy(obj);
    public static GameObject FindLocalObject(NetworkInstanceId id) => NetworkIdentity.Find(id);
}
