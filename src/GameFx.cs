using System.Collections.Generic;
using System;
using RoR2;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace MadaraMod.Survivors.Madara
{
    /// <summary>
    /// Game textures in our own colours.
    ///
    /// Our effects borrow the particle materials of the game's own effects: its
    /// dust puffs tinted in our colour, its flames and its sparks, and blue
    /// chakra copies of the flames and sparks through our own colour ramp.
    /// </summary>
    public static class GameFx
    {
        /// <summary>
        /// Borrowed puffs are drawn smaller and shorter-lived than the game's.
        /// </summary>
        private const float puffSize = 0.6f;
        private const float puffLife = 0.75f;

        private static Material dust;
        private static Material fire;
        private static Material chakra;
        private static Material sparks;
        private static Material chakraSparks;

        /// <summary>A game material under our own name and our own colours.</summary>
        private static readonly Dictionary<string, Material> tinted = new Dictionary<string, Material>();

        private static bool loaded;

        private static Material Load(string effect, string particles)
        {
            try
            {
                // Blocks until the prefab is loaded.
                var prefab = Addressables.LoadAssetAsync<GameObject>(effect).WaitForCompletion();

                Transform system = null;

                if (prefab)
                {
                    foreach (var t in prefab.GetComponentsInChildren<Transform>(true))
                    {
                        // The first transform with that name wins, inactive ones included.
                        if (t.name == particles) { system = t; break; }
                    }
                }

                var renderer = system ? system.GetComponent<Renderer>() : null;
                var shared = renderer ? renderer.sharedMaterial : null;

                if (!shared)
                {
                    Log.Error("GameFx: no " + particles + " in " + effect);
                }

                // Null when the prefab, the child, its renderer or its material is missing. Every
                // caller has to treat null as unavailable.
                return shared;
            }
            catch (Exception e)
            {
                // A bad guess must cost one texture, never every effect here.
                Log.Error("GameFx: " + effect + ": " + e.Message);
                return null;
            }
        }

        private static void Init()
        {
            // Set before loading, so a failed load is never retried. Materials that failed stay
            // null for the rest of the session.
            if (loaded) return;
            loaded = true;

            dust = Load("RoR2/Base/Meteor/MeteorStrikeImpact.prefab", "Dust");
            fire = Load("RoR2/Base/Common/VFX/OmniExplosionVFX.prefab", "Unscaled Flames");
            sparks = Load("RoR2/Base/Common/VFX/OmniExplosionVFX.prefab", "Physics Sparks");

            // The game's flames and sparks through our own ramp turn their
            // orange into our blue.
            var ramp = ChakraRamp();

            // Copies are made so that the game's own materials keep their own ramp. If the flames
            // did not load, chakra stays null and renderers that ask for it keep their material.
            if (fire)
            {
                chakra = new Material(fire) { name = "matMadaraGameChakraFire" };

                chakra.SetTexture("_RemapTex", ramp);
            }

            if (sparks)
            {
                chakraSparks = new Material(sparks) { name = "matMadaraGameChakraTracer" };

                chakraSparks.SetTexture("_RemapTex", ramp);
            }
        }

        /// <summary>Their gold, dressed as our charge: a black body under a blue wire.</summary>
        private static Texture2D ChakraRamp()
        {
            // Positions must rise from 0 to 1, since the lookup below walks them in order.
            var keys = new[]
            {
                (0.00f, new Color(0f, 0f, 0f, 0f)),
                (0.22f, new Color(0.04f, 0.10f, 0.45f, 0.5f)),
                (0.50f, new Color(0.15f, 0.42f, 1f, 1f)),
                (0.78f, new Color(0.55f, 0.82f, 1f, 1f)),
                (1f,    new Color(1f, 1f, 1f, 1f)),
            };

            // Clamped so the ends never wrap into each other's colour. No mipmaps.
            var ramp = new Texture2D(256, 8, TextureFormat.RGBA32, false)
            {
                name = "texMadaraRampChakra",
                wrapMode = TextureWrapMode.Clamp,
                filterMode = FilterMode.Bilinear
            };

            var pixels = new Color[256 * 8];

            for (var x = 0; x < 256; x++)
            {
                // t runs from 0 to 1 across the width. At x = 128, t is about 0.502, just past the
                // 0.50 key, so the colour is a blend between the 0.50 and 0.78 keys that sits
                // almost at the 0.50 colour.
                var t = x / 255f;
                var k = 1;

                while (k < keys.Length - 1 && t > keys[k].Item1) k++;

                var colour = Color.Lerp(keys[k - 1].Item2, keys[k].Item2,
                    Mathf.InverseLerp(keys[k - 1].Item1, keys[k].Item1, t));

                for (var y = 0; y < 8; y++)
                {
                    // Every row is the same, so only the horizontal position matters.
                    pixels[y * 256 + x] = colour;
                }
            }

            ramp.SetPixels(pixels);
            // The second argument drops the CPU-side copy, so the pixels cannot be read or
            // rewritten afterwards.
            ramp.Apply(false, true);

            return ramp;
        }

        /// <summary>
        /// The game's dust puff in our colour, same name for the same colour so
        /// each material is made once.
        /// </summary>
        private static Material Dust(Material ours)
        {
            // Null when the game's dust did not load. The renderer then keeps its own material.
            if (!dust) return null;

            // The cache is keyed by our material's name, so two materials sharing a name get the
            // tint made from whichever came first.
            if (tinted.TryGetValue(ours.name, out var made))
            {
                return made;
            }

            var colour = ours.HasProperty("_Color") ? ours.color : Color.white;

            var tint = new Material(dust)
            {
                name = ours.name + "Game"
            };

            if (tint.HasProperty("_TintColor"))
            {
                // Brightened by half, with alpha forced to 1: (0.4, 0.2, 0.6) becomes (0.6, 0.3,
                // 0.9).
                tint.SetColor("_TintColor", new Color(colour.r * 1.5f, colour.g * 1.5f, colour.b * 1.5f, 1f));
            }

            tinted[ours.name] = tint;

            return tint;
        }

        /// <summary>
        /// Thins the smoke a prefab throws: every emission rate and burst count
        /// of a smoke system is scaled by <paramref name="kept"/>, its particle
        /// cap with it, and a plain start colour is made fainter by
        /// <paramref name="faint"/>.
        /// </summary>
        public static void HalveSmoke(GameObject prefab, float kept = 0.3f, float faint = 0.7f)
        {
            if (!prefab)
            {
                return;
            }

            var touched = 0;

            foreach (var r in prefab.GetComponentsInChildren<ParticleSystemRenderer>(true))
            {
                // Matched by material name, which is our authoring and does not wander.
                var material = r.sharedMaterial;

                // A case-sensitive match on the name.
                if (!material || !material.name.Contains("Smoke"))
                {
                    continue;
                }

                var particles = r.GetComponent<ParticleSystem>();

                if (!particles)
                {
                    continue;
                }

                var emission = particles.emission;
                // Multipliers compound, so calling this twice with 0.3 leaves 0.09 of the rate.
                emission.rateOverTimeMultiplier *= kept;
                emission.rateOverDistanceMultiplier *= kept;

                for (var burst = 0; burst < emission.burstCount; burst++)
                {
                    var b = emission.GetBurst(burst);
                    // A burst becomes a constant count taken from its maximum, so a random range
                    // turns fixed. 10 with 0.3 gives 3, and no burst drops below 1.
                    b.count = new ParticleSystem.MinMaxCurve(Mathf.Max(1f, Mathf.Round(b.count.constantMax * kept)));
                    emission.SetBurst(burst, b);
                }

                var main = particles.main;

                // A cap of 1000 becomes 300, never below 1.
                main.maxParticles = Mathf.Max(1, Mathf.RoundToInt(main.maxParticles * kept));

                // Only a single start colour is faded. Gradients and random colours are left as
                // they are.
                if (main.startColor.mode == ParticleSystemGradientMode.Color)
                {
                    var colour = main.startColor.color;
                    colour.a *= faint;
                    main.startColor = colour;
                }

                touched++;
            }

            Log.Debug($"GameFx: smoke halved on {touched} systems of {prefab.name}");
        }

        /// <summary>
        /// Takes the smoke back off a prefab entirely.
        /// </summary>
        public static void RemoveSmoke(GameObject prefab)
        {
            if (!prefab)
            {
                return;
            }

            var taken = 0;

            foreach (var r in prefab.GetComponentsInChildren<ParticleSystemRenderer>(true))
            {
                var material = r.sharedMaterial;

                if (!material || !material.name.Contains("Smoke"))
                {
                    continue;
                }

                var particles = r.GetComponent<ParticleSystem>();

                if (particles)
                {
                    var emission = particles.emission;
                    // Emission goes off and the renderer is hidden, so particles already alive are
                    // not drawn either.
                    emission.enabled = false;
                }

                // The renderer is hidden even when it has no particle system beside it.
                r.enabled = false;
                taken++;
            }

            Log.Debug($"GameFx: smoke removed on {taken} systems of {prefab.name}");
        }

        /// <summary>
        /// Points every material in a burst's prefab at its game counterpart:
        /// dust, fire, chakra fire, sparks and chakra sparks, matched by name.
        /// </summary>
        public static void Upgrade(GameObject prefab)
        {
            if (!prefab)
            {
                return;
            }

            Init();

            foreach (var r in prefab.GetComponentsInChildren<ParticleSystemRenderer>(true))
            {
                var current = r.sharedMaterial;

                if (!current)
                {
                    continue;
                }

                // Smoke is dust: all three of our smoke materials become the
                // game's dust in their own tint.
                Material game = null;
                var isSmoke = false;

                // Only exact names are swapped. Any other material is left alone.
                switch (current.name)
                {
                    case "matMadaraDust":
                    case "matMadaraSmoke":
                    case "matMadaraDarkSmoke":
                        game = Dust(current);
                        isSmoke = true;
                        break;
                    case "matMadaraGameFire":
                        game = fire;
                        break;
                    case "matMadaraGameChakra":
                        game = chakra;
                        break;
                    case "matMadaraGameSparks":
                        game = sparks;
                        break;
                    case "matMadaraGameChakraSparks":
                        game = chakraSparks;
                        break;
                }

                // A material that failed to load leaves the renderer as authored.
                if (game)
                {
                    r.sharedMaterial = game;

                    var puff = r.GetComponent<ParticleSystem>();

                    if (isSmoke && puff)
                    {
                        // One frame each, drawn smaller and shorter-lived, so
                        // they read as smoke rather than as sprites.
                        var uv = puff.textureSheetAnimation;
                        uv.enabled = false;

                        var puffMain = puff.main;
                        // These multiply, so upgrading the same prefab twice shrinks the puffs
                        // twice.
                        puffMain.startSizeMultiplier *= puffSize;
                        puffMain.startLifetimeMultiplier *= puffLife;
                    }
                }
            }
        }
    }
}
