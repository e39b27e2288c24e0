// Stand-in for UnityEngine.Networking.NetworkBehaviour: authority flags (all true here) and the object's net id.
namespace UnityEngine.Networking;

public partial class NetworkBehaviour : MonoBehaviour
{
    public bool isLocalPlayer { get; set; } = true;
    public bool hasAuthority { get; set; } = true;
    public bool isServer { get; set; } = true;
    public bool isClient { get; set; } = true;
    public bool localPlayerAuthority { get; set; } = true;
    public NetworkIdentity netIdentity => GetComponent<NetworkIdentity>();
    public NetworkInstanceId netId => netIdentity ? netIdentity.netId : NetworkInstanceId.Invalid;
}
