// Stand-in for the game's CameraTargetParams: keeps the camera parameters and a list of overrides.
using System.Collections.Generic;
using UnityEngine;

namespace RoR2
{
    public partial class CameraTargetParams : MonoBehaviour
    {
        public CharacterCameraParams cameraParams;
        public readonly List<CameraParamsOverrideRequest> overrides = new List<CameraParamsOverrideRequest>();
        readonly List<object> handles = new List<object>();

        /// <summary>
        /// transitionDuration is ignored and the override applies at once; the game fades it in.
        /// </summary>
        public CameraParamsOverrideHandle AddParamsOverride(CameraParamsOverrideRequest request, float transitionDuration = 0.2f)
        {
            var handle = new CameraParamsOverrideHandle { target = new object() };
            overrides.Add(request);
            handles.Add(handle.target);
            return handle;
        }

        /// <summary>
        /// transitionDuration is ignored and the override is dropped at once; the game fades it
        /// out.
        /// </summary>
        public CameraParamsOverrideHandle RemoveParamsOverride(CameraParamsOverrideHandle handle, float transitionDuration = 0.2f)
        {
            int i = handles.IndexOf(handle.target);
            if (i >= 0) { handles.RemoveAt(i); overrides.RemoveAt(i); }
            return default;
        }

        // Host side: the parameters with every override laid over them in priority order.
        public CharacterCameraParamsData currentCameraParamsData
        {
            get
            {
                CharacterCameraParamsData data = cameraParams ? cameraParams.data : default;
                var sorted = new List<CameraParamsOverrideRequest>(overrides);
                sorted.Sort((a, b) => a.priority.CompareTo(b.priority));
                foreach (var o in sorted) data = CharacterCameraParamsData.Blend(data, o.cameraParamsData);
                return data;
            }
        }

        public partial struct CameraParamsOverrideHandle
        {
            public object target;
        }

        public partial struct CameraParamsOverrideRequest
        {
            public CharacterCameraParamsData cameraParamsData;
            public float priority;
        }
    }
}
