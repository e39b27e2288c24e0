// Stand-in for the game's LocalUserManager: the local users, with a host-side way to add the local player.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace RoR2
{
    public static partial class LocalUserManager
    {
        static readonly List<LocalUser> localUsersList = new List<LocalUser>();

        // Users whose network user was destroyed (e.g. by a world reset) are dropped.
        public static ReadOnlyCollection<LocalUser> readOnlyLocalUsersList
        {
            get { localUsersList.RemoveAll(u => !u.currentNetworkUser); return localUsersList.AsReadOnly(); }
        }

        public static LocalUser GetFirstLocalUser() { var list = readOnlyLocalUsersList; return list.Count > 0 ? list[0] : null; }

        // Host side: makes the master the local player's, with a PlayerCharacterMasterController, a NetworkUser, a LocalUser and a camera rig.
        public static LocalUser AddLocalPlayer(CharacterMaster master)
        {
            var controller = master.GetComponent<PlayerCharacterMasterController>();
            if (!controller) controller = master.gameObject.AddComponent<PlayerCharacterMasterController>();
            var networkUser = new GameObject("NetworkUser").AddComponent<NetworkUser>();
            var user = new LocalUser { currentNetworkUser = networkUser };
            networkUser.localUser = user;
            controller.LinkToNetworkUserServer(networkUser);
            var rig = new GameObject("CameraRig").AddComponent<CameraRigController>();
            rig.viewer = networkUser;
            localUsersList.Add(user);
            return user;
        }
    }
}
