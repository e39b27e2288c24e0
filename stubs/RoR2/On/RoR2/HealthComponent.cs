// Stand-in for MMHOOK's On.RoR2.HealthComponent: the TakeDamageProcess hook chain (last subscribed outermost).
namespace On.RoR2
{
    public static partial class HealthComponent
    {
        public static event hook_TakeDamageProcess TakeDamageProcess;
        public delegate void hook_TakeDamageProcess(orig_TakeDamageProcess orig, global::RoR2.HealthComponent self, global::RoR2.DamageInfo damageInfo);
        public delegate void orig_TakeDamageProcess(global::RoR2.HealthComponent self, global::RoR2.DamageInfo damageInfo);

        /// <summary>
        /// Hooks run only when Run is called here, while MMHOOK detours the game method itself.
        /// </summary>
        internal static void Run(global::RoR2.HealthComponent self, global::RoR2.DamageInfo damageInfo)
        {
            orig_TakeDamageProcess o = (s, d) => s.TakeDamageProcess(d);
            if (TakeDamageProcess != null)
                foreach (hook_TakeDamageProcess h in TakeDamageProcess.GetInvocationList()) { var inner = o; o = (s, d) => h(inner, s, d); }
            o(self, damageInfo);
        }
    }
}
