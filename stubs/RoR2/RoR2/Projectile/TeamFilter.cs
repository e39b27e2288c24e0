// Stand-in for the game's TeamFilter: the team an object (a shot) belongs to.
using UnityEngine.Networking;

namespace RoR2.Projectile
{
    public partial class TeamFilter : NetworkBehaviour
    {
        public TeamIndex defaultTeam = TeamIndex.None;
        bool set;
        TeamIndex team;
        public TeamIndex teamIndex { get => set ? team : defaultTeam; set { set = true; team = value; } }
    }
}
