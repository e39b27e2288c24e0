// Stand-in for the game's TeamComponent: the body's team and the members of each team.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
    public partial class TeamComponent : NetworkBehaviour
    {
        static readonly List<TeamComponent> members = new List<TeamComponent>();
        public static TeamIndex GetObjectTeam(GameObject gameObject)
        {
            var t = gameObject ? gameObject.GetComponent<TeamComponent>() : null;
            return t ? t.teamIndex : TeamIndex.None;
        }

        public TeamIndex _teamIndex = TeamIndex.None;

        /// <summary>
        /// This setter only stores the team, unlike the game's, which also moves the component
        /// between per-team member lists.
        /// </summary>
        public TeamIndex teamIndex { get => _teamIndex; set => _teamIndex = value; }

        public void OnEnable() { if (!members.Contains(this)) members.Add(this); }
        public void OnDisable() => members.Remove(this);
        public void OnDestroy() => members.Remove(this);
    }
}
