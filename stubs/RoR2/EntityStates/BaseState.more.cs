// Additions for the mod's BaseMeleeAttack (MODULES): camera recoil on a swing (declaration only).
namespace EntityStates
{
    public partial class BaseState
    {
        public void AddRecoil(float verticalMin, float verticalMax, float horizontalMin, float horizontalMax) { }
    }
}
