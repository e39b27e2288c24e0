// Additions to the TeamComponent stand-in (GAME-B): the team of any object.
using UnityEngine;

namespace RoR2
{
    public partial class TeamComponent
    {
        public static TeamIndex GetObjectTeam(GameObject gameObject)
        {
            var t = gameObject ? gameObject.GetComponent<TeamComponent>() : null;
            return t ? t.teamIndex : TeamIndex.None;
        }
    }
}
