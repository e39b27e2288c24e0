using BepInEx;
using MadaraMod.Modules;
using MadaraMod.Survivors.Madara;

namespace MadaraMod
{
    [BepInDependency("com.bepis.r2api")]
    [BepInPlugin(GUID, MODNAME, VERSION)]
    public class MadaraPlugin : BaseUnityPlugin
    {
        public const string GUID = "com.Quanenia.MadaraMod";
        public const string MODNAME = "MadaraMod";
        public const string VERSION = "1.0.0";

        // The loader's entry: the logger and config first, then the survivor (which registers
        // everything it builds), then the content pack that hands it all to the game.
        private void Awake()
        {
            Log.Init(Logger);
            Modules.Config.file = Config;
            new MadaraSurvivor().Initialize();
            new ContentPacks().Initialize();
        }
    }
}
