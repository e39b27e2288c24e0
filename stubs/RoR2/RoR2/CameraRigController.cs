// Stand-in for the game's CameraRigController: follows the viewer's body and hands its state to an override camera.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace RoR2
{
    public partial class CameraRigController : MonoBehaviour
    {
        static readonly List<CameraRigController> instancesList = new List<CameraRigController>();
        static readonly ReadOnlyCollection<CameraRigController> readOnlyList = instancesList.AsReadOnly();
        public static ReadOnlyCollection<CameraRigController> readOnlyInstancesList { get { instancesList.RemoveAll(r => !r || !r.isActiveAndEnabled); return readOnlyList; } }

        public GameObject target { get; set; }
        public NetworkUser viewer { get; set; }
        public CameraState currentCameraState { get; set; }
        public CameraState lerpCameraState;
        public bool enableFading = true;
        ICameraStateProvider overrideCam;

        public bool hasOverride => overrideCam != null;
        public bool IsOverrideCam(ICameraStateProvider cam) => overrideCam == cam;

        /// <summary>
        /// lerpDuration is ignored and the override takes over at once; the game blends to it over
        /// that time.
        /// </summary>
        public void SetOverrideCam(ICameraStateProvider newOverrideCam, float lerpDuration = 1f)
        {
            overrideCam = newOverrideCam;
            lerpCameraState = currentCameraState;
        }

        public void OnEnable() { if (!instancesList.Contains(this)) instancesList.Add(this); }
        public void OnDisable() => instancesList.Remove(this);
        public void OnDestroy() => instancesList.Remove(this);

        public void Update()
        {
            if (viewer)
            {
                CharacterBody body = viewer.GetCurrentBody();
                target = body ? body.gameObject : null;
            }
        }

        /// <summary>
        /// Without an override the state never changes here; the game places the camera from its
        /// target's parameters.
        /// </summary>
        public void LateUpdate()
        {
            if (overrideCam == null) return;
            if (overrideCam is Object o && !o) { overrideCam = null; return; }
            CameraState state = currentCameraState;
            overrideCam.GetCameraState(this, ref state);
            currentCameraState = state;
        }
    }
}
