using System;
using System.Collections.Generic;
using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara
{
    /// <summary>
    /// One clock and one home for delayed actions of our own. What is still
    /// waiting when the run ends is forgotten rather than fired on nobody, and an
    /// action that throws is logged instead of stopping the rest.
    /// </summary>
    public static class Later
    {
        private struct Pending
        {
            public float at;
            public Action action;
        }

        private static readonly List<Pending> pending = new List<Pending>();
        private static bool hooked;

        /// <summary>Actions still waiting.</summary>
        public static int Waiting => pending.Count;

        /// <summary>Ticks seen and actions run.</summary>
        public static int ticks;
        public static int ran;

        public static void Do(float seconds, Action action)
        {
            if (action == null)
            {
                return;
            }

            // Hooked once, on first use. Clearing on run destroy drops every action still waiting.
            if (!hooked)
            {
                hooked = true;
                RoR2Application.onFixedUpdate += Tick;
                Run.onRunDestroyGlobal += run => pending.Clear();
            }

            // A zero or negative delay runs at once, inside this call, rather than on a later
            // tick.
            if (seconds <= 0f)
            {
                Safe(action);
                return;
            }

            // Due by fixed time: scheduled at 10.0 with 0.5, it runs on the first tick at or after
            // 10.5.
            pending.Add(new Pending { at = Time.fixedTime + seconds, action = action });
        }

        private static void Tick()
        {
            // Counted even when nothing is waiting.
            ticks++;

            if (pending.Count == 0)
            {
                return;
            }

            var now = Time.fixedTime;

            for (var i = 0; i < pending.Count; i++)
            {
                // Entries that are not yet due stay in place. Several that fall due on one tick
                // run in list order.
                if (pending[i].at > now)
                {
                    continue;
                }

                var action = pending[i].action;
                pending.RemoveAt(i);

                // An action may go on to schedule others, so the list is
                // re-read behind this rather than iterated over it.
                i--;
                Safe(action);
            }
        }

        private static void Safe(Action action)
        {
            try
            {
                // Counted before the call, so an action that throws is still counted.
                ran++;
                action();
            }
            catch (Exception e)
            {
                Log.Error("Later: " + e);
            }
        }
    }
}
