/*
 * Registers eleven entity state types with Content.AddEntityState, one call each, when Init runs.
 * A state type left out of this list is not passed on by this class.
 */
using MadaraMod.Modules;
using MadaraMod;
using MadaraMod.Survivors.Madara.SkillStates;

namespace MadaraMod.Survivors.Madara
{
    public static class MadaraStates
    {
        public static void Init()
        {
            Content.AddEntityState(typeof(MadaraMain));
            Content.AddEntityState(typeof(GunbaiPrimary));
            Content.AddEntityState(typeof(GunbaiSwing));
            Content.AddEntityState(typeof(GunbaiAirSwing));
            Content.AddEntityState(typeof(GunbaiDive));
            Content.AddEntityState(typeof(GokaMekkyaku));
            Content.AddEntityState(typeof(UchihaGaeshi));
            Content.AddEntityState(typeof(UchihaGaeshiSwing));
            Content.AddEntityState(typeof(TengaiShinsei));
            Content.AddEntityState(typeof(TengaiShinseiAim));
            Content.AddEntityState(typeof(MadaraIntro));
        }
    }
}
