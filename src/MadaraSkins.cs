/*
 * Builds three character skins from named child objects of the model and hooks them up to skin
 * controllers. Init looks up each part group through the model's ChildLocator. For each skin it
 * joins the skin's own group with the shared fan as the first part list and the other two groups
 * as the second, then passes both lists to Modules.Skins.CreateSkinDef. The finished array is kept
 * in the static skins field. That same array goes to a new ModelSkinController on the model and to
 * the display object's controller, which is reused if one is already present.
 */
using System.Collections.Generic;
using HG;
using KinematicCharacterController;
using MadaraMod.Modules;
using MadaraMod;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace MadaraMod.Survivors.Madara
{
    public static class MadaraSkins
    {
        // Index 0 is the Edo default; the other two regroup the same parts
        // by robe vs bare skin.
        public const int robeIndex = 1;
        /// <summary>
        /// Both indexes point into skins, so they stay correct only while the array built in Init
        /// keeps the order edo, robe, bare.
        /// </summary>
        public const int bareIndex = 2;

        public static readonly string[] edoParts = { "MadaraBody", "MadaraEye" };
        public static readonly string[] robeParts = { "MadaraRobeBody", "MadaraRobeRag", "MadaraRobeEye" };
        public static readonly string[] bareParts = { "MadaraBareBody", "MadaraBareEye", "MadaraBareFace" };
        public static readonly string[] sharedParts = { "MadaraFan" };
        /// <summary>
        /// Null until Init runs; each call to Init replaces it.
        /// </summary>
        public static SkinDef[] skins;

        public static void Init(CharacterModel model, GameObject display, Sprite defaultIcon)
        {
            // GetComponent gives null when the model has no ChildLocator; Parts then logs every
            // name as missing and returns empty groups.
            ChildLocator children = model.GetComponent<ChildLocator>();
            GameObject[] edo = Parts(edoParts, children);
            GameObject[] robe = Parts(robeParts, children);
            GameObject[] bare = Parts(bareParts, children);
            GameObject[] shared = Parts(sharedParts, children);

            // Only the default skin passes null as the last argument; the other two pass an
            // unlockable from MadaraMastery or MadaraFalseSon.
            SkinDef edoSkin = MadaraMod.Modules.Skins.CreateSkinDef(MadaraSurvivor.MADARA_PREFIX + "DEFAULT_SKIN", defaultIcon,
                model.baseRendererInfos, model.gameObject,
                Cat(edo, shared), Cat(robe, bare), null);

            string robeToken = "QUANENIA_MADARA_ROBE_SKIN_NAME";
            Sprite robeIcon = MadaraMod.Modules.Skins.CreateSkinIcon(
                new Color(0.10f, 0.10f, 0.12f), new Color(0.62f, 0.62f, 0.64f),
                new Color(0.07f, 0.08f, 0.13f), new Color(0.87f, 0.74f, 0.63f));
            SkinDef robeSkin = MadaraMod.Modules.Skins.CreateSkinDef(
                robeToken,
                robeIcon,
                model.baseRendererInfos, model.gameObject,
                Cat(robe, shared), Cat(edo, bare),
                MadaraMastery.Unlockable(robeToken, robeIcon));

            string bareToken = "QUANENIA_MADARA_BARE_SKIN_NAME";
            Sprite bareIcon = MadaraMod.Modules.Skins.CreateSkinIcon(
                new Color(0.90f, 0.76f, 0.64f), new Color(0.93f, 0.93f, 0.90f),
                new Color(0.22f, 0.30f, 0.50f), new Color(0.07f, 0.08f, 0.13f));
            SkinDef bareSkin = MadaraMod.Modules.Skins.CreateSkinDef(
                bareToken,
                bareIcon,
                model.baseRendererInfos, model.gameObject,
                Cat(bare, shared), Cat(edo, robe),
                MadaraFalseSon.Unlockable(bareToken, bareIcon));

            skins = new[] { edoSkin, robeSkin, bareSkin };
            // The model and the display get one shared array instance, so both controllers list
            // the same SkinDefs at the same indexes.
            model.gameObject.AddComponent<ModelSkinController>().skins = skins;

            // Unity's implicit bool is false for a null or destroyed object, so without a display
            // the mirroring is skipped.
            if (display)
            {
                ModelSkinController mirror = display.GetComponent<ModelSkinController>();
                if (!mirror) mirror = display.AddComponent<ModelSkinController>();
                mirror.skins = skins;
            }
        }

        /// <summary>
        /// Returns the found parts in the order of names, logging and skipping any that are
        /// missing. The result can therefore be shorter than names, but it is never null.
        /// </summary>
        private static GameObject[] Parts(string[] names, ChildLocator children)
        {
            var found = new System.Collections.Generic.List<GameObject>();
            foreach (string n in names)
            {
                Transform t = children ? children.FindChild(n) : null;
                if (t) found.Add(t.gameObject);
                else Log.Error("skins: his model has no " + n);
            }
            return found.ToArray();
        }

        /// <summary>
        /// Concatenates the groups in order and keeps duplicates. For example, Cat(edo, shared)
        /// with every part found yields MadaraBody, MadaraEye, MadaraFan. A null group would throw
        /// in AddRange, but Parts never returns one.
        /// </summary>
        internal static GameObject[] Cat(params GameObject[][] groups)
        {
            var all = new System.Collections.Generic.List<GameObject>();
            foreach (var g in groups) all.AddRange(g);
            return all.ToArray();
        }

    }
}
