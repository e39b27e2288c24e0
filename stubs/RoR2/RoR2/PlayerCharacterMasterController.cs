// Stand-in for the game's PlayerCharacterMasterController: links a master to its network user; the host feeds the body's inputs.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
    public partial class PlayerCharacterMasterController : NetworkBehaviour
    {
        static readonly List<PlayerCharacterMasterController> _instances = new List<PlayerCharacterMasterController>();

        public GameObject networkUserObject;

        public NetworkUser networkUser
        {
            get => networkUserObject ? networkUserObject.GetComponent<NetworkUser>() : null;
            set => networkUserObject = value ? value.gameObject : null;
        }

        public void LinkToNetworkUserServer(NetworkUser user)
        {
            networkUser = user;
            if (user) user.masterObject = gameObject;
        }

        public void OnEnable() { if (!_instances.Contains(this)) _instances.Add(this); }
        public void OnDisable() => _instances.Remove(this);
        public void OnDestroy() => _instances.Remove(this);
    }
}
