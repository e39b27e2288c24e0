// Stand-in for the game's ICameraStateProvider: an override camera a CameraRigController can be given.
namespace RoR2
{
    public partial interface ICameraStateProvider
    {
        void GetCameraState(CameraRigController cameraRigController, ref CameraState cameraState);
        bool IsHudAllowed(CameraRigController cameraRigController);
        bool IsUserControlAllowed(CameraRigController cameraRigController);
        bool IsUserLookAllowed(CameraRigController cameraRigController);
    }
}
