// The tests load the plug-in once, as the example does, and start a fresh run for each test with the same random rolls.
using System.IO;
using MadaraExample;
using RoR2;
using UnityEngine;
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

        // The player's Madara at the origin, past his intro, aiming at a point if one is given.
        public static CharacterBody Madara(Host host, Vector3? aim = null)
        {
            var madara = host.Spawn("madara", null, Vector3.zero, 0f);
            if (aim.HasValue) host.Aim(aim.Value);
            host.Wait(8f);
            return madara;
        }
    }
}
