/*
 * Keeps him riding inside the form's head, and moves two effects. SusanooRide eases a weight
 * toward its riding flag each frame. Once riding starts it finds his bones and the form's bones by
 * a shared prefix, measures the form's head and looks for its forehead gem. Then, every late
 * frame, it turns, scales and moves the center bone, and everything under it, so his chest faces
 * where the form's head faces and he sits at the gem or the head's middle. With a gem it also
 * blends his bones into a still pose sampled once from a clip. MagatamaFlight flies an effect
 * along an arc bent to one side. CutWaveLook pushes a wave along the ground and shows its blades
 * after a set distance. Both stop their particles and lights at the end.
 */
using RoR2;
using RoR2.Skills;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;

namespace MadaraMod.Survivors.Madara.Components
{
    /// <summary>
    /// The high execution order runs this LateUpdate after scripts with lower orders in the same
    /// frame, so its writes to the bones come after theirs.
    /// </summary>
    [DefaultExecutionOrder(10001)]
    public class SusanooRide : MonoBehaviour
    {
        /// <summary>
        /// Every bone is looked up by this prefix followed by a name; the prefix trimmed on its own
        /// names the center bone.
        /// </summary>
        private const string bonePrefix = "3mdr00t0 ";
        /// <summary>
        /// seconds to ease fully in or out of riding.
        /// </summary>
        private const float easeTime = 0.3f;

        /// <summary>
        /// Set from outside; LateUpdate eases toward it rather than jumping.
        /// </summary>
        public bool riding;

        /// <summary>
        /// Runs from 0 (not riding) to 1 (fully riding) and scales every rotation, scale and move
        /// applied below.
        /// </summary>
        private float weight;
        private bool found;
        /// <summary>
        /// Set after one failed search so the search and its error log are not repeated every
        /// frame.
        /// </summary>
        private bool missing;
        private Transform center;
        private Transform hisChest, hisNeck, hisHead, hisRight, hisLeft;
        private Transform itsChest, itsNeck, itsHead, itsRight, itsLeft;

        // its head, from the vertices its head bone holds: the middle of those, and how far
        // they reach out, each way, in its head bone's space.
        private bool measured;
        private Vector3 headMiddle, headSize;

        // the gem on its forehead: the middle of those vertices, how far they reach, and the
        // way its front is turned, in its head bone's space the same way.
        private bool gem;
        private Vector3 gemMiddle, gemSize, headForward;

        private const string stillClip = "IntroArms";
        private Transform[] hisBones;
        private Quaternion[] still;
        private bool poseTried;

        /// <summary>
        /// Used as his height and front-to-back depth at scale 1 when fitting him into a
        /// world-space size on the form's head.
        /// </summary>
        private const float hisHeight = 2.1645f;
        private const float hisDepth = 0.585f;

        private Transform Bone(string name)
        {
            // A linear search over the whole hierarchy, inactive children included; the first
            // match by exact name wins.
            foreach (Transform t in GetComponentsInChildren<Transform>(true)) if (t.name == name) return t;
            return null;
        }

        private Transform First(params string[] names)
        {
            // Tries each name in order, so an arm falls back to the clavicle bone when no upperarm
            // bone exists.
            foreach (string n in names) { Transform t = Bone(bonePrefix + n); if (t) return t; }
            return null;
        }

        private bool Find()
        {
            // After the first call the answer is fixed for the component's life, whether the bones
            // were found or not.
            if (found || missing) return found;
            center = Bone(bonePrefix.Trim());
            hisChest = First("spine1"); hisNeck = First("neck"); hisHead = First("head");
            hisRight = First("r upperarm", "r clavicle"); hisLeft = First("l upperarm", "l clavicle");
            itsChest = First("spine1 form"); itsNeck = First("neck form"); itsHead = First("head form");
            itsRight = First("r upperarm form", "r clavicle form"); itsLeft = First("l upperarm form", "l clavicle form");
            // All eleven bones must exist; a single missing one disables riding and logs which
            // ones were absent.
            found = center && hisChest && hisNeck && hisHead && hisRight && hisLeft &&
                    itsChest && itsNeck && itsHead && itsRight && itsLeft;
            if (!found)
            {
                missing = true;
                Log.Error($"SusanooRide: bones missing (center {(bool)center}, his chest {(bool)hisChest} neck {(bool)hisNeck} head {(bool)hisHead} arms {(bool)hisRight}/{(bool)hisLeft}; its chest {(bool)itsChest} neck {(bool)itsNeck} head {(bool)itsHead} arms {(bool)itsRight}/{(bool)itsLeft})");
                return false;
            }
            // Runs once, right after the first successful search, because the bones it needs are
            // known only then.
            MeasureHead();
            return found;
        }

        private void MeasureHead()
        {
            // Lowest and highest start at the opposite extremes so the first counted vertex sets
            // both.
            Vector3 sum = Vector3.zero, lowest = Vector3.one * float.MaxValue, highest = Vector3.one * float.MinValue;
            int count = 0;
            foreach (SkinnedMeshRenderer skin in GetComponentsInChildren<SkinnedMeshRenderer>(true))
            {
                Mesh mesh = skin.sharedMesh;
                // The head bone's slot in this renderer's bone list; renderers not bound to it are
                // skipped.
                int which = System.Array.IndexOf(skin.bones, itsHead);
                if (!mesh || which < 0) continue;
                if (!mesh.isReadable) { Log.Warning($"SusanooRide: {mesh.name} isn't readable"); continue; }

                Vector3[] vertices = mesh.vertices;
                BoneWeight[] weights = mesh.boneWeights;
                // The bind pose carries mesh-space vertices into the head bone's space, so every
                // measurement here can later be placed with itsHead.TransformPoint.
                Matrix4x4 bind = mesh.bindposes[which];
                bool[] held = new bool[vertices.Length];
                Vector3[] points = new Vector3[vertices.Length];
                for (int i = 0; i < vertices.Length && i < weights.Length; i++)
                {
                    // Only vertices whose first weight slot is the head bone with at least 0.6
                    // weight count as part of its head.
                    if (weights[i].boneIndex0 != which || weights[i].weight0 < 0.6f) continue;
                    Vector3 v = bind.MultiplyPoint3x4(vertices[i]);
                    held[i] = true;
                    points[i] = v;
                    sum += v; lowest = Vector3.Min(lowest, v); highest = Vector3.Max(highest, v); count++;
                }

                // Tries the texture as stored, then flipped vertically. Once any renderer yields a
                // gem, later renderers no longer search. The held and points arrays belong to this
                // renderer alone.
                if (!gem) gem = FindGem(skin, mesh, bind, held, points, false) || FindGem(skin, mesh, bind, held, points, true);
            }
            // More than 20 vertices are needed. With 20 or fewer the head counts as unmeasured,
            // and riding falls back to a point past the head bone.
            measured = count > 20;
            if (measured) { headMiddle = sum / count; headSize = highest - lowest; }
            Log.Info($"SusanooRide: its head from {count} vertices, middle {headMiddle} size {headSize} (its head bone's space)");
            if (!gem) Log.Warning("SusanooRide: no gem found on its forehead: he rides in the middle of its head");
        }

        private bool FindGem(SkinnedMeshRenderer skin, Mesh mesh, Matrix4x4 bind, bool[] held, Vector3[] points, bool flipped)
        {
            Vector2[] uv = mesh.uv;
            int n = held.Length;
            // The texture coordinates must have one entry per vertex, or no gem is looked for.
            if (uv == null || uv.Length != n) return false;

            // the connected pieces, over the triangles all three corners of which are held
            int[] parent = new int[n];
            for (int i = 0; i < n; i++) parent[i] = i;
            // Union-find with path halving; Join links one root under the other.
            int Root(int v) { while (parent[v] != v) { parent[v] = parent[parent[v]]; v = parent[v]; } return v; }
            void Join(int a, int b) { a = Root(a); b = Root(b); if (a != b) parent[a] = b; }
            int[] triangles = mesh.triangles;
            // A triangle joins its corners only if all three are held, so triangles shared between
            // the head and another bone link nothing.
            for (int t = 0; t + 2 < triangles.Length; t += 3)
            {
                int x = triangles[t], y = triangles[t + 1], z = triangles[t + 2];
                if (held[x] && held[y] && held[z]) { Join(x, y); Join(y, z); }
            }
            // vertices that sit a hair's breadth from each other belong to the same piece
            Dictionary<Vector3Int, int> byCell = new Dictionary<Vector3Int, int>();
            for (int v = 0; v < n; v++)
            {
                if (!held[v]) continue;
                // Positions are rounded to a grid of 1/2000 of a unit. Vertices landing in the
                // same cell are joined, which ties together duplicated corners such as those split
                // along texture seams.
                Vector3 p = points[v] * 2000f;
                Vector3Int cell = new Vector3Int(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y), Mathf.RoundToInt(p.z));
                if (byCell.TryGetValue(cell, out int other)) Join(v, other);
                else byCell[cell] = v;
            }

            // his forward, in its head bone's bind space
            Vector3 facing = bind.MultiplyVector(skin.transform.InverseTransformDirection(transform.forward));
            // His forward, carried into the skin's space and then by the bind pose into the head
            // bone's space, so it can be compared with the points.
            facing = facing.normalized;

            // pieces lying wholly on the gem's spot of the texture, and of those the one
            // lying farthest forward
            Dictionary<int, List<int>> pieces = new Dictionary<int, List<int>>();
            HashSet<int> offSpot = new HashSet<int>();
            for (int v = 0; v < n; v++)
            {
                if (!held[v]) continue;
                int piece = Root(v);
                Vector2 onCloth = flipped ? new Vector2(uv[v].x, 1f - uv[v].y) : uv[v];
                // A piece with any held vertex outside the gem's rectangle is marked off the spot.
                // It is skipped below, even if some of its vertices fell inside.
                if (!gemUv.Contains(onCloth)) { offSpot.Add(piece); continue; }
                if (!pieces.TryGetValue(piece, out List<int> part)) pieces[piece] = part = new List<int>();
                part.Add(v);
            }
            float farthest = float.MinValue;
            List<int> chosen = null;
            foreach (KeyValuePair<int, List<int>> part in pieces)
            {
                if (offSpot.Contains(part.Key)) continue;
                Vector3 middle = Vector3.zero;
                foreach (int v in part.Value) middle += points[v];
                middle /= part.Value.Count;
                // Distance along his forward. For example, middles at 0.1 and 0.3 along facing
                // pick the 0.3 piece.
                float ahead = Vector3.Dot(middle, facing);
                if (ahead > farthest) { farthest = ahead; chosen = part.Value; }
            }
            if (chosen == null) return false;

            Vector3 sum = Vector3.zero;
            Vector3 lowest = Vector3.one * float.MaxValue, highest = Vector3.one * float.MinValue;
            foreach (int v in chosen)
            {
                sum += points[v];
                lowest = Vector3.Min(lowest, points[v]); highest = Vector3.Max(highest, points[v]);
            }
            gemMiddle = sum / chosen.Count;
            gemSize = highest - lowest;
            // Kept in the head bone's space; HeadFrame turns it back into world space each frame.
            headForward = facing;
            Log.Info($"SusanooRide: its forehead gem from {chosen.Count} vertices ({pieces.Count} pieces drawn from its spot{(flipped ? ", texture flipped" : "")}), middle {gemMiddle} size {gemSize}, facing {headForward} (its head bone's space)");
            return true;
        }

        private static Quaternion Frame(Transform chest, Transform neck, Transform left, Transform right)
        {
            Vector3 up = neck.position - chest.position;
            // Shoulders left to right crossed with the spine's up gives a forward. With shoulders
            // along +x and spine along +y it is +z.
            Vector3 across = Vector3.Cross(right.position - left.position, up);
            // Falls back to no rotation when the shoulders and spine are in line or the bones
            // coincide.
            if (across.sqrMagnitude < 1e-6f || up.sqrMagnitude < 1e-6f) return Quaternion.identity;
            return Quaternion.LookRotation(across.normalized, up.normalized);
        }

        // the rotation of its head: up along its neck to its head, and forward the way the
        // gem faces.
        private Quaternion HeadFrame()
        {
            Vector3 up = itsHead.position - itsNeck.position;
            // The gem's facing is flattened onto the plane across the neck, so forward and up are
            // at right angles for LookRotation.
            Vector3 ahead = Vector3.ProjectOnPlane(itsHead.TransformDirection(headForward), up);
            // Without a usable neck or facing, the form's shoulder frame is used instead.
            if (up.sqrMagnitude < 1e-6f || ahead.sqrMagnitude < 1e-6f) return Frame(itsNeck, itsHead, itsLeft, itsRight);
            return Quaternion.LookRotation(ahead.normalized, up.normalized);
        }

        // how far a size reaches out along its head's axes: the thinnest one, and the middle one.
        private void Sides(Vector3 size, out float thin, out float broad)
        {
            float x = itsHead.TransformVector(new Vector3(size.x, 0, 0)).magnitude;
            float y = itsHead.TransformVector(new Vector3(0, size.y, 0)).magnitude;
            float z = itsHead.TransformVector(new Vector3(0, 0, size.z)).magnitude;
            // Sum minus smallest minus largest leaves the middle extent. For extents 0.4, 0.1 and
            // 0.3 this gives thin 0.1 and broad 0.3.
            thin = Mathf.Min(x, Mathf.Min(y, z)); broad = x + y + z - thin - Mathf.Max(x, Mathf.Max(y, z));
        }

        private void LateUpdate()
        {
            // Moves 1/easeTime per second, so a full ease takes 0.3 s. At 60 frames a second each
            // frame adds about 0.056.
            weight = Mathf.MoveTowards(weight, riding ? 1f : 0f, Time.deltaTime / easeTime);
            // Nothing is touched while the weight is zero, so bones are searched only once riding
            // begins.
            if (weight <= 0 || !Find()) return;

            // his still pose from his own clip, eased in
            if (gem)
            {
                // LearnPose runs at most once, and only for a form with a gem.
                if (!poseTried) LearnPose();
                if (still != null)
                {
                    // Blends each animated rotation toward the still one by the weight; at weight
                    // 1 the still pose replaces his animation for these bones.
                    for (int i = 0; i < hisBones.Length; i++)
                        if (hisBones[i]) hisBones[i].localRotation = Quaternion.Slerp(hisBones[i].localRotation, still[i], weight);
                }
            }

            // where its head points: toward its gem once the texture read it out
            Quaternion its = gem ? HeadFrame() : Frame(itsNeck, itsHead, itsLeft, itsRight);
            Quaternion his = Frame(hisChest, hisNeck, hisLeft, hisRight);
            // its times inverse his is the world rotation taking his chest frame onto the form's
            // head frame, scaled down by the weight.
            Quaternion twist = Quaternion.Slerp(Quaternion.identity, its * Quaternion.Inverse(his), weight);
            // Premultiplied onto the current rotation, so the whole subtree under center turns. It
            // is recomputed from the animated pose every frame.
            center.rotation = twist * center.rotation;

            // and how big: to its gem when it has one, to its head otherwise
            float size = MadaraStaticValues.rideScale;
            Vector3 toHead;
            if (gem)
            {
                Sides(gemSize, out float thin, out float broad);
                // For broad 0.3 and thin 0.1, 0.3 × 0.6 / 2.1645 ≈ 0.083 and 0.1 × 0.8 / 0.585 ≈
                // 0.137. The smaller, 0.083, lies inside 0.02 to 0.7 and is kept.
                size = Mathf.Clamp(Mathf.Min(broad * 0.6f / hisHeight, thin * 0.8f / hisDepth), 0.02f, 0.7f);
                toHead = itsHead.TransformPoint(gemMiddle);
            }
            else if (measured)
            {
                float a = itsHead.TransformVector(new Vector3(headSize.x, 0, 0)).magnitude;
                float b = itsHead.TransformVector(new Vector3(0, headSize.y, 0)).magnitude;
                float c = itsHead.TransformVector(new Vector3(0, 0, headSize.z)).magnitude;
                float biggest = Mathf.Max(a, Mathf.Max(b, c));
                float smallest = Mathf.Min(a, Mathf.Min(b, c));
                // The head's largest extent is measured against his height and its smallest
                // against his depth, with a floor of 0.12 instead of the gem's 0.02.
                size = Mathf.Clamp(Mathf.Min(biggest * 0.72f / hisHeight, smallest * 0.8f / hisDepth), 0.12f, 0.7f);
                toHead = itsHead.TransformPoint(headMiddle);
            }
            else toHead = itsHead.position + (itsHead.position - itsNeck.position).normalized * 0.35f * MadaraStaticValues.modelScale;
            // Eases from full size to the fitted size; for weight 0.5 and size 0.083 the scale is
            // about 0.54.
            float scale = Mathf.Lerp(1f, size, weight);
            center.localScale = Vector3.one * scale;

            // The midpoint between the center bone and his head stands for his middle. It is read
            // after this frame's rotation and scale are set, so it reflects them.
            Vector3 to = (center.position + hisHead.position) * 0.5f;
            // Moves only the weight's share of the gap, so he slides toward the spot while easing
            // in.
            center.position += (toHead - to) * weight;
        }

        // his still pose from his own clip: the local rotations of his own bones in it.
        private void LearnPose()
        {
            // Set first, so a controller with no such clip warns once instead of every frame.
            poseTried = true;
            Animator animator = GetComponent<Animator>();
            RuntimeAnimatorController controller = animator ? animator.runtimeAnimatorController : null;
            AnimationClip clip = null;
            if (controller)
                foreach (AnimationClip c in controller.animationClips)
                    if (c && c.name == stillClip) { clip = c; break; }
            if (!clip) { Log.Warning("SusanooRide: no IntroArms clip: he keeps his own moves in the gem"); return; }

            Transform[] bones = GetComponentsInChildren<Transform>(true);
            Vector3[] atPosition = new Vector3[bones.Length];
            Quaternion[] atRotation = new Quaternion[bones.Length];
            Vector3[] atScale = new Vector3[bones.Length];
            // SampleAnimation writes the clip's pose into the whole hierarchy, so every local
            // position, rotation and scale is saved to be put back afterwards.
            for (int i = 0; i < bones.Length; i++) { atPosition[i] = bones[i].localPosition; atRotation[i] = bones[i].localRotation; atScale[i] = bones[i].localScale; }

            // which bones his meshes are weighted to, and which the form's meshes are
            SkinnedMeshRenderer[] skins = GetComponentsInChildren<SkinnedMeshRenderer>(true);
            HashSet<Transform> his = new HashSet<Transform>(), its = new HashSet<Transform>();
            foreach (SkinnedMeshRenderer skin in skins)
            {
                Mesh mesh = skin.sharedMesh;
                if (!mesh || !mesh.isReadable) continue;
                // Renderers whose name contains "Susanoo" count as the form's; all others count as
                // his.
                HashSet<Transform> side = skin.name.Contains("Susanoo") ? its : his;
                Transform[] skinBones = skin.bones;
                foreach (BoneWeight weight in mesh.boneWeights)
                {
                    Weighted(side, skinBones, weight.boneIndex0, weight.weight0);
                    Weighted(side, skinBones, weight.boneIndex1, weight.weight1);
                    Weighted(side, skinBones, weight.boneIndex2, weight.weight2);
                    Weighted(side, skinBones, weight.boneIndex3, weight.weight3);
                }
            }

            // his bones below the root, and their parents up to it, stopping at any that
            // belong to the form
            HashSet<Transform> arms = new HashSet<Transform>();
            foreach (Transform bone in his)
            {
                // Only bones strictly below the center bone are posed.
                if (bone == center || !bone.IsChildOf(center)) continue;
                for (Transform b = bone; b && b != center; b = b.parent)
                {
                    // Walking up from each of his bones stops at the first one the form's meshes
                    // weight or whose name ends in " form". That bone and those above it on this
                    // walk are left out.
                    if (its.Contains(b) || b.name.EndsWith(" form")) break;
                    arms.Add(b);
                }
            }

            // Samples the clip's first frame, time 0.
            clip.SampleAnimation(gameObject, 0);

            List<Transform> owned = new List<Transform>();
            List<Quaternion> stays = new List<Quaternion>();
            for (int i = 0; i < bones.Length; i++)
            {
                if (!arms.Contains(bones[i])) continue;
                owned.Add(bones[i]);
                stays.Add(bones[i].localRotation);
            }
            // Puts back every saved local pose, so sampling leaves the live animation as it was.
            for (int i = 0; i < bones.Length; i++)
            {
                bones[i].localPosition = atPosition[i]; bones[i].localRotation = atRotation[i]; bones[i].localScale = atScale[i];
            }

            hisBones = owned.ToArray();
            still = stays.ToArray();
            string extras = string.Join(", ", System.Linq.Enumerable.Select(
                System.Linq.Enumerable.Where(owned, bone => bone.name.Contains("sword") || bone.name.Contains("wing")),
                bone => bone.name));
            Log.Info($"SusanooRide: his still pose in the gem from {clip.name}, {hisBones.Length} bones{(extras.Length > 0 ? " (swords/wings among them: " + extras + ")" : "")}");
        }

        // one of a mesh's bones wears it if something weights it more than a stray weight would
        private static void Weighted(HashSet<Transform> into, Transform[] skinBones, int index, float weight)
        {
            // Weights of 0.01 or less, indices outside the bone list and empty bone slots are
            // ignored.
            if (weight > 0.01f && index >= 0 && index < skinBones.Length && skinBones[index]) into.Add(skinBones[index]);
        }

        // where the gem lies on its texture
        private static readonly Rect gemUv = new Rect(0.232f, 0.216f, 0.017f, 0.016f);
    }

    // The magatama flying from where it's sent to where it lands, along a path bent to one
    // side; on landing its particles stop emitting and its lights go out.
    public class MagatamaFlight : MonoBehaviour
    {
        // how long the flight is when the effect gave no time
        private float flightTime = 0.4f;

        /// <summary>
        /// bend is the sideways and upward offset reached at the middle of the flight.
        /// </summary>
        private Vector3 from, to, bend;
        private float age;
        private bool landed;

        private void Start()
        {
            EffectComponent look = GetComponent<EffectComponent>();
            to = transform.position;
            from = to;
            float size = 1f;
            if (look && look.effectData != null)
            {
                // The effect data's origin is where it lands and its start is where it sets off.
                to = look.effectData.origin;
                from = look.effectData.start;
                if (look.effectData.genericFloat > 0) flightTime = look.effectData.genericFloat;
                if (look.effectData.scale > 0) size = look.effectData.scale;
            }
            transform.localScale = Vector3.one * size;
            Vector3 span = to - from;
            // If the span points straight up or down the cross product is zero, so the bend is
            // only upward.
            Vector3 aside = Vector3.Cross(Vector3.up, span).normalized;
            // The side is chosen from the landing position, so the same spot always bends the same
            // way while nearby spots can differ.
            float side = Mathf.Sin(to.x * 3.1f + to.z * 1.7f) >= 0 ? 1f : -1f;
            // The arc bulges 18% of the distance aside and 8% up; over 10 units that is 1.8 and
            // 0.8 at the peak.
            bend = aside * side * span.magnitude * 0.18f + Vector3.up * span.magnitude * 0.08f;
            transform.position = from;
        }

        private void Update()
        {
            if (landed) return;
            age += Time.deltaTime;
            float p = Mathf.Clamp01(age / flightTime);
            // 4p(1−p) is 0 at both ends and 1 at p = 0.5, so the full bend is reached halfway.
            Vector3 at = Vector3.Lerp(from, to, p) + bend * (4f * p * (1f - p));
            // Faces along this frame's movement, taken before the position is updated.
            transform.rotation = Util.QuaternionSafeLookRotation(at - transform.position);
            transform.position = at;
            if (p < 1f) return;
            landed = true;
            foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
            {
                // These two are cleared at once; the others only stop emitting.
                if (particles.name == "Magatama" || particles.name == "Glow") particles.Clear();
                particles.Stop(true, ParticleSystemStopBehavior.StopEmitting);
            }
            foreach (Light bulb in GetComponentsInChildren<Light>()) bulb.enabled = false;
        }
    }

    // The cutting wave travelling along the ground; its blades are hidden at first and
    // shown after a short way, and at the end its looping particles stop and its lights fade.
    public class CutWaveLook : MonoBehaviour
    {
        /// <summary>
        /// A distance, in units travelled at cutSpeed, before the blades are shown.
        /// </summary>
        private const float bladeShownAfter = 16f;

        private float travel = 1f;
        private Vector3 direction;
        private float age;
        private bool stopped;

        private Renderer[] blades = new Renderer[0];

        private void Start()
        {
            EffectComponent look = GetComponent<EffectComponent>();
            if (look && look.effectData != null && look.effectData.genericFloat > 0) travel = look.effectData.genericFloat;
            direction = transform.forward;
            direction.y = 0;
            // Forward is flattened onto the ground; if it was nearly vertical, world forward is
            // used instead.
            direction = direction.sqrMagnitude > 1e-4f ? direction.normalized : Vector3.forward;
            List<Renderer> shown = new List<Renderer>();
            foreach (string piece in new[] { "Fin", "Arch" })
            {
                Transform along = transform.Find(piece);
                if (along) shown.AddRange(along.GetComponentsInChildren<Renderer>(true));
            }

            blades = shown.ToArray();
            ShowBlades(false);
        }

        private void ShowBlades(bool shown)
        {
            foreach (Renderer renderer in blades)
                if (renderer) renderer.enabled = shown;
        }

        private void Update()
        {
            if (stopped) return;
            age += Time.deltaTime;
            // True only on the frame whose age crosses 16 / cutSpeed. For example, with a speed of
            // 32 the blades appear on the frame passing 0.5 s.
            if (age * MadaraStaticValues.cutSpeed >= bladeShownAfter && age - Time.deltaTime < bladeShownAfter / MadaraStaticValues.cutSpeed) ShowBlades(true);
            // how far this frame is left to go, out of the travel time that's left
            float step = Mathf.Min(Time.deltaTime, Mathf.Max(0, travel - (age - Time.deltaTime)));
            // The step never goes past the travel time; with travel 1, age 0.99 before the frame
            // and a frame of 0.02, it moves for only 0.01 s.
            transform.position = GroundPath.Step(transform.position, direction, MadaraStaticValues.cutSpeed * step);
            if (age < travel) return;
            stopped = true;
            // Only looping systems are stopped; non-looping ones are left to finish on their own.
            foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
                if (particles.main.loop) particles.Stop(true, ParticleSystemStopBehavior.StopEmitting);
            foreach (Light bulb in GetComponentsInChildren<Light>())
                bulb.gameObject.AddComponent<LightFade>().duration = 0.4f;
        }
    }
}
