/*
 * Creates seven buff definitions through Content.CreateAndAddBuff, each named, given a bundle icon
 * and a tint, and stored in a static field that stays null until Init runs with the loaded bundle.
 * Several icons are shared: three buffs use the gaeshi icon and two the dance icon, and the sprite
 * loads are not checked here.
 */
using RoR2;
using UnityEngine;
using MadaraMod.Modules;

namespace MadaraMod.Survivors.Madara
{
    public static class MadaraBuffs
    {
        /// <summary>
        /// Shared tint for the dance and gaeshi-charge buffs.
        /// </summary>
        public static readonly Color uchihaRed = new Color(0.85f, 0.15f, 0.12f);

        public static readonly Color windPale = new Color(0.82f, 0.9f, 1f);

        public static BuffDef danceBuff;

        public static BuffDef gaeshiBuff;

        public static BuffDef gaeshiCharge;

        public static BuffDef strideBuff;

        public static BuffDef kuramaBuff;

        public static BuffDef shelterBuff;

        public static BuffDef chibakuBuff;

        public static void Init(AssetBundle assetBundle)
        {
            // The first boolean flag is true only for the dance, gaeshi-charge and Kurama buffs;
            // the second is false for all seven.
            danceBuff = Content.CreateAndAddBuff("MadaraDance", assetBundle.LoadAsset<Sprite>("texMadaraDanceBuffIcon"), uchihaRed, true, false);
            gaeshiBuff = Content.CreateAndAddBuff("MadaraUchihaGaeshi", assetBundle.LoadAsset<Sprite>("texMadaraGaeshiBuffIcon"), windPale, false, false);
            strideBuff = Content.CreateAndAddBuff("MadaraGaeshiStride", assetBundle.LoadAsset<Sprite>("texMadaraGaeshiBuffIcon"), new Color(0.55f, 1f, 0.7f), false, false);
            gaeshiCharge = Content.CreateAndAddBuff("MadaraGaeshiCharge", assetBundle.LoadAsset<Sprite>("texMadaraGaeshiBuffIcon"), uchihaRed, true, false);
            kuramaBuff = Content.CreateAndAddBuff("MadaraKizunaKurama", assetBundle.LoadAsset<Sprite>("texMadaraDanceBuffIcon"), new Color(1f, 0.45f, 0.1f), true, false);
            shelterBuff = Content.CreateAndAddBuff("MadaraKizunaShelter", assetBundle.LoadAsset<Sprite>("texMadaraSusanooIcon"), new Color(0.3f, 0.55f, 1f), false, false);
            chibakuBuff = Content.CreateAndAddBuff("MadaraKizunaChibaku", assetBundle.LoadAsset<Sprite>("texMadaraSpecialDoubleIcon"), new Color(0.65f, 0.4f, 1f), false, false);
        }
    }
}
