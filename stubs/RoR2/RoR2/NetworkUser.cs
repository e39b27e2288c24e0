// Stand-in for the game's NetworkUser: a connected player, its local user and its master.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
    public partial class NetworkUser : NetworkBehaviour
    {
        static readonly List<NetworkUser> instancesList = new List<NetworkUser>();

        public LocalUser localUser;
        public GameObject masterObject { get; set; }
        public CharacterMaster master => masterObject ? masterObject.GetComponent<CharacterMaster>() : null;

        public CharacterBody GetCurrentBody() { var m = master; return m ? m.GetBody() : null; }

        public void OnEnable() { if (!instancesList.Contains(this)) instancesList.Add(this); }
        public void OnDisable() => instancesList.Remove(this);
        public void OnDestroy() => instancesList.Remove(this);
    }
}
