// Stand-in for the game's LocalUser: the local player, their network user, master, body and camera.
using RoR2.UI;
using UnityEngine;

namespace RoR2
{
    public partial class LocalUser
    {
        public int id;
        public NetworkUser currentNetworkUser { get; set; }
        public CameraRigController cameraRigController { get; set; }
        public MPEventSystem eventSystem { get; set; }
        UserProfile profile;
        public UserProfile userProfile { get => profile ?? AchievementManager.userProfile; set => profile = value; }

        public CharacterMaster cachedMaster => currentNetworkUser ? currentNetworkUser.master : null;
        public GameObject cachedMasterObject { get { var m = cachedMaster; return m ? m.gameObject : null; } }
        public PlayerCharacterMasterController cachedMasterController { get { var m = cachedMaster; return m ? m.playerCharacterMasterController : null; } }
        public CharacterBody cachedBody { get { var m = cachedMaster; return m ? m.GetBody() : null; } }
        public GameObject cachedBodyObject { get { var b = cachedBody; return b ? b.gameObject : null; } }
    }
}
