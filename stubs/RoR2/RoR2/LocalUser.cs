// Stand-in for the game's LocalUser: the local player, their network user, master and body.
using RoR2.UI;

namespace RoR2
{
    public partial class LocalUser
    {
        public NetworkUser currentNetworkUser { get; set; }
        public MPEventSystem eventSystem { get; set; }

        public CharacterMaster cachedMaster => currentNetworkUser ? currentNetworkUser.master : null;
        public CharacterBody cachedBody { get { var m = cachedMaster; return m ? m.GetBody() : null; } }
    }
}
