// The tests load the plug-in once, as the example does, and start a fresh run for each test with the same random rolls.
using System.IO;
using MadaraExample;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MadaraTests
{
    public static class Game
    {
        public static Host Fresh()
        {
            Host.print = _ => { };
            var host = Host.Load(Path.Combine(Path.GetTempPath(), "madara-tests-config"));
            host.NewRun();
            // Crits and other rolls repeat from test to test.
            UnityEngine.Random.InitState(1);
            return host;
        }
    }
}
