// Stand-in for the game's MinionOwnership: the master that owns a minion's master.
using UnityEngine.Networking;

namespace RoR2
{
    public partial class MinionOwnership : NetworkBehaviour
    {
        public CharacterMaster ownerMaster { get; set; }
    }
}
