/*
 * Builds a character's alternate outfit: CreateSkinDef packs renderer infos and part toggles into
 * a new SkinDef, and CreateSkinIcon paints a four-colour sprite that can serve as its icon.
 */
using System.Collections.Generic;
using RoR2;
using UnityEngine;

namespace MadaraMod.Modules
{
    public static class Skins
    {
        // An outfit of the model under root: its own copy of the renderer infos, the parts it shows
        // and the parts it hides.
        public static SkinDef CreateSkinDef(string skinNameToken, Sprite icon, CharacterModel.RendererInfo[] rendererInfos, GameObject root,
            GameObject[] activate, GameObject[] deactivate, UnlockableDef unlockable)
        {
            SkinDef skin = ScriptableObject.CreateInstance<SkinDef>();
            skin.name = skinNameToken;
            skin.nameToken = skinNameToken;
            skin.icon = icon;
            skin.rootObject = root;
            // Clone copies the array, so the caller may change or reuse its own array without
            // altering this skin.
            skin.rendererInfos = (CharacterModel.RendererInfo[])rendererInfos.Clone();
            skin.unlockableDef = unlockable;
            List<SkinDef.GameObjectActivation> parts = new List<SkinDef.GameObjectActivation>();
            // Parts to show are listed before parts to hide; both arrays must be non-null, empty
            // for none.
            foreach (GameObject part in activate) parts.Add(new SkinDef.GameObjectActivation { gameObject = part, shouldActivate = true });
            foreach (GameObject part in deactivate) parts.Add(new SkinDef.GameObjectActivation { gameObject = part, shouldActivate = false });
            skin.gameObjectActivations = parts.ToArray();
            return skin;
        }

        // A square swatch cut along its diagonals into four colours.
        public static Sprite CreateSkinIcon(Color top, Color right, Color bottom, Color left)
        {
            const int size = 128;
            Color[] pixels = new Color[size * size];
            for (int y = 0; y < size; y++)
                for (int x = 0; x < size; x++)
                {
                    // size / 2 is the integer 64, so dx and dy run from -63.5 to 63.5 and no pixel
                    // sits on the centre; >= gives diagonal ties to top or bottom. Example: x 100,
                    // y 10 gives dx 36.5 and dy -53.5, so that pixel is bottom.
                    float dx = x - size / 2 + 0.5f, dy = y - size / 2 + 0.5f;
                    pixels[y * size + x] = Mathf.Abs(dy) >= Mathf.Abs(dx) ? (dy > 0f ? top : bottom) : (dx > 0f ? right : left);
                }
            Texture2D texture = new Texture2D(size, size, TextureFormat.RGBA32, false);
            texture.SetPixels(pixels);
            texture.Apply();
            return Sprite.Create(texture, new Rect(0f, 0f, size, size), new Vector2(0.5f, 0.5f));
        }
    }
}
