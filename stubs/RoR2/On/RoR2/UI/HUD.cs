// Stand-in for MMHOOK's On.RoR2.UI.HUD: the Awake hook chain (last subscribed outermost).
namespace On.RoR2.UI
{
    public static partial class HUD
    {
        public static event hook_Awake Awake;
        public delegate void hook_Awake(orig_Awake orig, global::RoR2.UI.HUD self);
        public delegate void orig_Awake(global::RoR2.UI.HUD self);

        /// <summary>
        /// Hooks run only through Run here, while MMHOOK detours Awake itself.
        /// </summary>
        internal static void Run(global::RoR2.UI.HUD self)
        {
            orig_Awake o = s => s.AwakeProcess();
            if (Awake != null)
                foreach (hook_Awake h in Awake.GetInvocationList()) { var inner = o; o = s => h(inner, s); }
            o(self);
        }
    }
}
