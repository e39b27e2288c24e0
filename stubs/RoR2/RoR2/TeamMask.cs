// Stand-in for the game's TeamMask: a set of teams.
namespace RoR2
{
    public partial struct TeamMask
    {
        public byte a;

        public static readonly TeamMask all = new TeamMask { a = 0x1F };
        public static readonly TeamMask allButNeutral = AllExcept(TeamIndex.Neutral);

        public bool HasTeam(TeamIndex teamIndex) => teamIndex >= 0 && teamIndex < TeamIndex.Count && (a & (1 << (int)teamIndex)) != 0;
        public void RemoveTeam(TeamIndex teamIndex) { if (teamIndex >= 0 && teamIndex < TeamIndex.Count) a &= (byte)~(1 << (int)teamIndex); }

        public static TeamMask AllExcept(TeamIndex teamIndex) { TeamMask m = all; m.RemoveTeam(teamIndex); return m; }
        public static TeamMask GetEnemyTeams(TeamIndex teamIndex) { TeamMask m = allButNeutral; m.RemoveTeam(teamIndex); return m; }
    }
}
