/*
 * Plays a keyframed camera around a body. Update keeps searching until it finds the local player's
 * own CameraRigController targeting that body, then installs a Stand object as the rig's override
 * camera. From then on, the rig asks Stand for a pose each frame. Stand forwards that request to
 * GetCameraState, which samples the shots at the time last passed to Update. Release is final: it
 * blends the rig back, destroys the Stand, closes any letterbox and blocks later mounting.
 * ScreenClear reports whether a fade-to-black still covers the screen.
 */
using RoR2;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace MadaraMod.Survivors.Madara.Components
{
    // scripted camera that takes over the player's own rig and plays a sequence of shots around the body
    public class IntroCamera
    {
        public struct Shot
        {
            /// <summary>
            /// time is the keyframe's moment. yaw turns the offset from forward in degrees,
            /// distance and height place the camera, look lifts the aim point, and ahead and aside
            /// shift along forward and its right.
            /// </summary>
            public float time, yaw, distance, height, look, fov, ahead, aside;
            /// <summary>
            /// A cut shot holds the previous shot until its own time instead of blending into it.
            /// </summary>
            public bool cut;
            public Shot(float time, float yaw, float distance, float height, float look, float fov = 60f,
                        float ahead = 0f, float aside = 0f, bool cut = false)
            {
                this.time = time; this.yaw = yaw; this.distance = distance; this.height = height;
                this.look = look; this.fov = fov; this.ahead = ahead; this.aside = aside; this.cut = cut;
            }
        }

        public bool letterbox;   // cinematic bars while the camera holds

        private Letterbox bars;

        /// <summary>
        /// Looked up by reflection with public and non-public flags. When not found, ScreenClear
        /// relies on fadeCount alone.
        /// </summary>
        private static readonly FieldInfo fadeAlpha =
            typeof(FadeToBlackManager).GetField("alpha", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
        /// <summary>
        /// Written in Release when found, and skipped when null.
        /// </summary>
        private static readonly FieldInfo lerpCameraState =
            typeof(CameraRigController).GetField("lerpCameraState", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        private const float clearEnough = 0.6f;

        // the screen counts as clear only when no fade is running and the fade has mostly lifted
        public static bool ScreenClear()
        {
            if (FadeToBlackManager.fadeCount > 0) { return false; }
            // With the 0.6 threshold, alpha 0.5 counts as clear and 0.7 does not.
            return fadeAlpha == null || (float)fadeAlpha.GetValue(null) <= clearEnough;
        }

        private readonly GameObject body;
        private readonly Vector3 feet;
        private readonly Vector3 forward;
        private readonly Shot[] shots;
        private readonly float scale;   // body size: distances and heights are authored for the character model
        private const float scaledUpTo = 4f;    // shots up to this distance scale fully with the body
        private const float framedScale = 10f;  // shots from this distance on are not scaled

        private CameraRigController rig;
        private Stand stand;
        private bool released;
        private float time;

        public Vector3 track;   // a motion the frame should follow, world space before scaling
        public float trackWeight;
        public bool unscaled;   // the world moves at the same size as the character: yaw offsets stay metres

        public IntroCamera(GameObject body, Vector3 feet, Vector3 forward, params Shot[] shots)
        {
            this.body = body;
            this.feet = feet;
            forward.y = 0f;
            // Flattened onto the ground plane. A vertical or zero forward falls back to world
            // forward.
            this.forward = forward.sqrMagnitude > 0.001f ? forward.normalized : Vector3.forward;
            this.shots = shots;
            ModelLocator model = body ? body.GetComponent<ModelLocator>() : null;
            // The model's world y scale, or 1 when there is no model.
            scale = model && model.modelTransform ? model.modelTransform.lossyScale.y : 1f;
        }

        public void Update(float time)
        {
            this.time = time;
            // Before mounting, every call retries, so a rig that appears later is still picked up.
            // After mounting or Release, the search stops.
            if (rig || released) { return; }
            foreach (CameraRigController candidate in CameraRigController.readOnlyInstancesList)
            {
                if (!candidate || candidate.target != body || candidate.hasOverride || !Own(candidate)) { continue; }
                rig = candidate;
                // Fading is off while the override holds and is turned back on in Release.
                rig.enableFading = false;
                stand = Stand.Create(this, body);
                rig.SetOverrideCam(stand, 0f);
                if (letterbox) { bars = Letterbox.Create(); }
                return;
            }
        }

        // mount on your own rig only: in multiplayer every client is a spectator in every other client's pool
        private bool Own(CameraRigController candidate)
        {
            CharacterBody player = candidate.viewer ? candidate.viewer.GetCurrentBody() : null;
            return player && player.gameObject == body;
        }

        public void Release(float blend)
        {
            released = true;
            if (rig)
            {
                rig.enableFading = true;
                if (stand && rig.IsOverrideCam(stand))
                {
                    // Around SetOverrideCam, currentCameraState briefly holds the pose turned to
                    // face forward. Afterwards, lerpCameraState (when found) and
                    // currentCameraState are both set back to the held pose.
                    CameraState last = rig.currentCameraState;   // hand the blend back where the pose is, not where it began
                    CameraState handoff = last;
                    handoff.rotation = Quaternion.LookRotation(forward);
                    rig.currentCameraState = handoff;
                    rig.SetOverrideCam(null, blend);
                    if (lerpCameraState != null) { lerpCameraState.SetValue(rig, last); }
                    rig.currentCameraState = last;
                }
                rig = null;
            }
            // The Stand is destroyed even when no rig was ever mounted.
            if (stand) { UnityEngine.Object.Destroy(stand.gameObject); }
            stand = null;
            if (bars) { bars.Close(blend); }
            bars = null;
        }

        private void GetCameraState(ref CameraState cameraState)
        {
            Shot shot = Sample(time);
            // The scale blends from the body's scale at distance 4 or less to 1 at 10 or more. A
            // body of scale 2 at distance 7 sits at smoothstep 0.5, giving 1.5.
            float grow = unscaled ? 1f : Mathf.Lerp(scale, 1f, Mathf.SmoothStep(0f, 1f, (shot.distance - scaledUpTo) / (framedScale - scaledUpTo)));
            Vector3 aim = feet + (forward * shot.ahead + Vector3.Cross(Vector3.up, forward) * shot.aside) * grow;
            Vector3 look = aim + Vector3.up * shot.look * grow;
            Vector3 position = aim + (Quaternion.AngleAxis(shot.yaw, Vector3.up) * forward * shot.distance + Vector3.up * shot.height) * grow;
            Vector3 ray = position - look;
            float rayLength = ray.magnitude;
            // A sphere cast from the look point out to the camera pulls the camera in front of
            // walls, but never closer than 0.8 to the look point.
            if (rayLength > 0.01f && Physics.SphereCast(look, 0.3f, ray / rayLength, out RaycastHit hit, rayLength,
                    LayerIndex.world.mask, QueryTriggerInteraction.Ignore))
            {
                position = look + ray / rayLength * Mathf.Max(0.8f, hit.distance);
            }
            // The tracking blend comes after the wall check, so it turns the view without moving
            // the camera.
            if (trackWeight > 0f) { look = Vector3.Lerp(look, track, Mathf.Clamp01(trackWeight)); }
            cameraState.position = position;
            cameraState.rotation = Quaternion.LookRotation(look - position);
            cameraState.fov = shot.fov;
        }

        private Shot Sample(float t)
        {
            // Fallback pose when no shots were given.
            if (shots.Length == 0) { return new Shot(0f, 0f, 6f, 1.2f, 1f); }
            if (t <= shots[0].time) { return shots[0]; }
            for (int i = 1; i < shots.Length; i++)
            {
                Shot next = shots[i];
                // Skips ahead to the first keyframe later than t.
                if (t >= next.time) { continue; }
                Shot prev = shots[i - 1];
                if (next.cut) { return prev; }
                // Smoothstep eases between keyframes. Shots at 1 and 3 sampled at 2 give k 0.5,
                // and Max guards equal times. The blended shot is never a cut.
                float k = Mathf.SmoothStep(0f, 1f, (t - prev.time) / Mathf.Max(0.001f, next.time - prev.time));
                return new Shot(t, Mathf.Lerp(prev.yaw, next.yaw, k), Mathf.Lerp(prev.distance, next.distance, k),
                    Mathf.Lerp(prev.height, next.height, k), Mathf.Lerp(prev.look, next.look, k), Mathf.Lerp(prev.fov, next.fov, k),
                    Mathf.Lerp(prev.ahead, next.ahead, k), Mathf.Lerp(prev.aside, next.aside, k));
            }
            // Past the last keyframe, the last shot holds.
            return shots[shots.Length - 1];
        }

        // camera state provider that removes itself once the body is gone
        private class Stand : MonoBehaviour, ICameraStateProvider
        {
            private IntroCamera owner;
            private GameObject body;

            public static Stand Create(IntroCamera owner, GameObject body)
            {
                Stand stand = new GameObject("IntroCamera").AddComponent<Stand>();
                stand.owner = owner;
                stand.body = body;
                return stand;
            }

            private void Update()
            {
                // A destroyed body takes the override provider with it.
                if (!body) { Destroy(gameObject); }
            }

            public void GetCameraState(CameraRigController cameraRigController, ref CameraState cameraState)
            {
                owner.GetCameraState(ref cameraState);
            }

            /// <summary>
            /// Look input and the HUD are withheld while the override holds, and movement control
            /// stays allowed.
            /// </summary>
            public bool IsUserLookAllowed(CameraRigController cameraRigController) { return false; }
            public bool IsUserControlAllowed(CameraRigController cameraRigController) { return true; }
            public bool IsHudAllowed(CameraRigController cameraRigController) { return false; }
        }

        // cinematic bars: a screen-space overlay that eases the frame shut while the camera holds,
        // and opens again once the player's camera has the wheel
        private class Letterbox : MonoBehaviour
        {
            /// <summary>
            /// At 0.11 per bar, a 1080-pixel screen gets about 119 pixels top and bottom.
            /// </summary>
            private const float share = 0.11f;   // of the full screen height, per bar
            private const float openTime = 0.45f;
            private const float safety = 15f;

            private RectTransform top, bottom;
            /// <summary>
            /// A negative closing means no close has started. opened and closing are unscaled
            /// times.
            /// </summary>
            private float opened, closing = -1f, closeTime = 0.5f;

            public static Letterbox Create()
            {
                GameObject root = new GameObject("MadaraIntroLetterbox");
                Canvas canvas = root.AddComponent<Canvas>();
                canvas.renderMode = RenderMode.ScreenSpaceOverlay;
                // The high sorting order draws the bars over other overlay canvases.
                canvas.sortingOrder = 30000;
                Letterbox bars = root.AddComponent<Letterbox>();
                bars.top = Band(root.transform, 1f);
                bars.bottom = Band(root.transform, 0f);
                bars.opened = Time.unscaledTime;
                bars.Apply(0f);
                return bars;
            }

            private static RectTransform Band(Transform parent, float edge)
            {
                GameObject band = new GameObject(edge > 0.5f ? "Top" : "Bottom", typeof(RectTransform));
                band.transform.SetParent(parent, false);
                band.AddComponent<Image>().color = Color.black;
                RectTransform rect = (RectTransform)band.transform;
                // Both anchors sit on one edge with the pivot on it, so sizeDelta's height grows
                // the band inward across the full width.
                rect.anchorMin = new Vector2(0f, edge);
                rect.anchorMax = new Vector2(1f, edge);
                rect.pivot = new Vector2(0.5f, edge);
                rect.anchoredPosition = Vector2.zero;
                return rect;
            }

            public void Close(float time)
            {
                closing = Time.unscaledTime;
                // Close times below 0.1 are raised to 0.1.
                closeTime = Mathf.Max(0.1f, time);
            }

            private void Update()
            {
                if (closing < 0f && Time.unscaledTime - opened > safety) { Close(0.5f); }   // never stranded behind a dead rig
                float k = Mathf.SmoothStep(0f, 1f, (Time.unscaledTime - opened) / openTime);
                if (closing >= 0f)
                {
                    float gone = (Time.unscaledTime - closing) / closeTime;
                    // The falling smoothstep multiplies the opening curve, so bars closed mid-open
                    // shrink from their current size. At gone 1, the object is destroyed.
                    k *= 1f - Mathf.SmoothStep(0f, 1f, gone);
                    if (gone >= 1f) { Destroy(gameObject); return; }
                }
                Apply(k);
            }

            private void Apply(float k)
            {
                // At k 0 the bars have zero height, which is why Create applies 0 before the first
                // Update.
                float size = Screen.height * share * k;
                top.sizeDelta = new Vector2(0f, size);
                bottom.sizeDelta = new Vector2(0f, size);
            }
        }
    }
}
