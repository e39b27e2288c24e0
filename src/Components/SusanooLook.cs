using System.Collections.Generic;
using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara.Components
{
    //what shows of Susanoo - the perfect form builds up from below when it comes on and fades
    //when it goes. the renderers stay switched on the whole time; the material decides what is drawn
    public class SusanooLook : MonoBehaviour
    {
        private const float buildTime = 0.55f;
        private const float fadeTime = 0.4f;
        private const float perfectHeight = 7.488f;
        private const float ribLift = 0.45f;

        private CharacterModel model;
        private ChildLocator children;
        private SusanooRide ride;
        private readonly List<Material> materials = new List<Material>();
        private bool perfectShown;
        /// <summary>
        /// far in the past, so before any Show the fade is long over: 1 - clamp((t+10)/0.4) is 0
        /// and nothing is drawn
        /// </summary>
        private float perfectSince = -10f, perfectGone = -10f;
        private GameObject ribs;
        /// <summary>
        /// starts empty rather than null, so loops over it need no check
        /// </summary>
        private Material[] ribMaterials = new Material[0];
        private bool ribsShown;
        private float ribsSince = -10f;
        /// <summary>
        /// below zero means not sampled yet; the first sample is taken at any lean
        /// </summary>
        private float hipHeight = -1f;
        private AimAnimator aimAnimator;
        private Animator animator;
        private bool heldAim;
        private static readonly int AimPitch = Animator.StringToHash("aimPitchCycle");
        private static readonly int AimYaw = Animator.StringToHash("aimYawCycle");
        private Transform pelvis, chest;
        private Vector3 cageUp;

        private void Awake()
        {
            model = GetComponent<CharacterModel>();
            children = GetComponent<ChildLocator>();
            ride = GetComponent<SusanooRide>();
            // added if missing so Show can always drive it
            if (!ride) ride = gameObject.AddComponent<SusanooRide>();
            foreach (var name in MadaraSusanoo.perfectRenderers)
            {
                var child = children ? children.FindChild(name) : null;
                //each renderer gets a material of its own
                var renderer = child ? child.GetComponent<Renderer>() : null;
                if (renderer && renderer.sharedMaterial)
                {
                    // after this assignment sharedMaterial is the new copy, so _Build and
                    // _Intensity reach only this renderer
                    renderer.material = new Material(renderer.sharedMaterial);
                    materials.Add(renderer.sharedMaterial);
                }
            }
        }

        public void Show(bool on, int stage)
        {
            // only stage 1 shows the perfect form
            var perfect = on && stage == 1;
            // times are taken only on a change, so repeating Show with the same state does not
            // restart the build or the fade
            if (perfect && !perfectShown) perfectSince = Time.time;
            if (!perfect && perfectShown) perfectGone = Time.time;
            perfectShown = perfect;
            //the ride follows the perfect form
            if (ride) ride.riding = perfect;
            // the rib cage shows at every other stage while on
            var ribsOn = on && !perfect;
            if (ribsOn && !ribsShown)
            {
                ribsSince = Time.time;
                MakeRibs();
            }
            ribsShown = ribsOn;
        }

        //his ribs, made on his own model from the ribs prefab
        private void MakeRibs()
        {
            // only one cage at a time, and none without the prefab
            if (ribs || !MadaraAssets.susanooRibsPrefab) return;
            ribs = Instantiate(MadaraAssets.susanooRibsPrefab, transform, false);
            ribs.transform.localRotation = Quaternion.identity;
            // a zero axis makes FollowBody take the body's axis straight away
            cageUp = Vector3.zero;
            ribMaterials = SusanooPieces.OwnMaterials(ribs);
        }

        private void Update()
        {
            if (!aimAnimator) aimAnimator = GetComponent<AimAnimator>();
            if (!animator) animator = GetComponent<Animator>();
            var shown = perfectShown;
            //aiming is held off while the perfect form shows
            if (aimAnimator && shown && aimAnimator.enabled)
            {
                aimAnimator.enabled = false;
                // remembered so only an aim animator this component turned off is turned back on
                heldAim = true;
            }
            else if (aimAnimator && !shown && heldAim)
            {
                aimAnimator.enabled = true;
                heldAim = false;
            }
            //the aim cycles held centred
            if (shown && animator)
            {
                // 0.5 is the middle of each cycle
                animator.SetFloat(AimPitch, 0.5f);
                animator.SetFloat(AimYaw, 0.5f);
            }
        }

        //after the animator has had its turn - so the shape moves with his body
        private void LateUpdate()
        {
            // compared by name; any state but these two counts as visible
            var visibility = model ? model.visibility.ToString() : "Visible";
            var visible = visibility != "Invisible" && visibility != "Cloaked";
            float build, intensity;
            if (perfectShown)
            {
                // e.g. 0.275 seconds after it came on, build is 0.5
                build = Mathf.Clamp01((Time.time - perfectSince) / buildTime);
                intensity = 1f;
            }
            else
            {
                build = 1f;
                // e.g. 0.2 seconds after it went, intensity is 0.5; build stays full while it
                // fades
                intensity = 1f - Mathf.Clamp01((Time.time - perfectGone) / fadeTime);
            }
            var baseY = transform.position.y;
            foreach (var material in materials)
            {
                // _Build is a world height running from 0.5 below his feet to perfectHeight+0.5
                // above, e.g. at y 10 from 9.5 up to 17.988
                material.SetFloat("_Build", baseY - 0.5f + build * (perfectHeight + 1f));
                material.SetFloat("_Intensity", visible ? intensity : 0f);
            }
            if (!ribs) return;
            float rib;
            if (ribsShown) rib = Mathf.Clamp01((Time.time - ribsSince) / 0.3f);
            else rib = 0f;
            foreach (var material in ribMaterials) material.SetFloat("_Intensity", visible ? rib : 0f);
            // with the ribs off, rib is 0 at once, so the cage is destroyed on the next frame
            if (!ribsShown && rib <= 0f)
            {
                foreach (var material in ribMaterials) Destroy(material);
                Destroy(ribs);
                ribs = null;
                return;
            }
            //a fixed size, whatever the scale of what carries them
            var parentScale = ribs.transform.parent ? ribs.transform.parent.lossyScale : Vector3.one;
            // dividing by the parent's world scale keeps the cage at 1.17, e.g. a parent scaled 2
            // gives a local scale of 0.585
            ribs.transform.localScale = new Vector3(MadaraStaticValues.modelScale / parentScale.x, MadaraStaticValues.modelScale / parentScale.y, MadaraStaticValues.modelScale / parentScale.z);
            //just above the pelvis
            ribs.transform.localPosition = new Vector3(0f, ribLift / Mathf.Max(0.01f, parentScale.y), 0f);
            ribs.transform.localRotation = Quaternion.identity;
            // when pelvis and chest are found this sets the rotation and position again; the local
            // values above only hold when they are not
            FollowBody();
        }

        //the cage leans with his body - pelvis to chest, eased over time - and faces along his own
        //facing, carried from the pelvis by how high the hips stand
        private void FollowBody()
        {
            if (!pelvis && children) pelvis = children.FindChild("Pelvis");
            if (!chest && children) chest = children.FindChild("Chest");
            if (!pelvis || !chest) return;
            var up = chest.position - pelvis.position;
            // pelvis and chest at one point give no direction, so the cage stays as it is
            if (up.sqrMagnitude < 0.0001f) return;
            up.Normalize();
            //the hip height is only sampled while he stands close to upright
            if (Vector3.Angle(transform.up, up) < 15f || hipHeight < 0f)
            {
                var sampled = Vector3.Dot(pelvis.position - transform.position, transform.up);
                // eased at a rate of 2 per second so one crouch does not shift the cage at once
                hipHeight = hipHeight < 0f ? sampled : Mathf.Lerp(hipHeight, sampled, Time.deltaTime * 2f);
            }
            //the axis is eased before it is used, so a shivering body does not spin the cage
            if (cageUp.sqrMagnitude < 0.5f) cageUp = up;
            // 1 - exp(-18·dt) eases by the same amount per second at any frame rate; at 60 fps
            // about 26% of the way each frame
            cageUp = Vector3.Slerp(cageUp, up, 1f - Mathf.Exp(-Time.deltaTime * 18f)).normalized;
            up = cageUp;
            var forward = Vector3.ProjectOnPlane(transform.forward, up);
            // if his facing lies nearly along the axis, his up is projected instead
            if (forward.sqrMagnitude < 0.01f) forward = Vector3.ProjectOnPlane(transform.up, up);
            ribs.transform.rotation = Quaternion.LookRotation(forward.normalized, up);
            // the cage sits hipHeight - ribLift below the pelvis along the axis, e.g. hips at 1.2
            // put it 0.75 below, and never above the pelvis
            ribs.transform.position = pelvis.position - up * Mathf.Max(0f, hipHeight - ribLift);
        }

        private void OnDestroy()
        {
            if (ribs) Destroy(ribs);
            foreach (var material in materials) Destroy(material);
            foreach (var material in ribMaterials) if (material) Destroy(material);
        }
    }
}
