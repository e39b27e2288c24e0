// Stand-in for UnityEngine.Networking.NetworkBehaviour: the local-player flag (true here).
namespace UnityEngine.Networking;

public partial class NetworkBehaviour : MonoBehaviour
{
    public bool isLocalPlayer { get; set; } = true;
}
