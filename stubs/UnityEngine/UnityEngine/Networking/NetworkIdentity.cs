// Stand-in for UnityEngine.Networking.NetworkIdentity: gives scene objects a net id that can be looked up.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking;

public partial class NetworkIdentity : MonoBehaviour
{
    static uint last;
    static readonly Dictionary<uint, NetworkIdentity> ids = new Dictionary<uint, NetworkIdentity>();
    [NonSerialized] uint id;
    public NetworkInstanceId netId
    {
        get { if (id == 0 && gameObject && !gameObject.asset) ids[id = ++last] = this; return new NetworkInstanceId(id); }
    }
    internal static GameObject Find(NetworkInstanceId n) => ids.TryGetValue(n.Value, out var i) && i ? i.gameObject : null;
}
