using RoR2;
using Xunit;

namespace MadaraTests
{
    public class LoadingTests
    {
        [Fact]
        public void PluginRegistersHisBody()
        {
            Game.Fresh();
            var body = BodyCatalog.FindBodyPrefab("QuaneniaMadaraBody").GetComponent<CharacterBody>();
            Assert.Equal(140f, body.baseMaxHealth);
            Assert.NotNull(MasterCatalog.FindMasterPrefab("QuaneniaMadaraMonsterMaster"));
        }
    }
}
