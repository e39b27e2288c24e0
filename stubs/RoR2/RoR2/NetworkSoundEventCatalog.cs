// Stand-in for the game's NetworkSoundEventCatalog: sound event defs by index, filled from content packs.
using System.Collections.Generic;

namespace RoR2
{
    public static partial class NetworkSoundEventCatalog
    {
        static readonly List<NetworkSoundEventDef> defs = new List<NetworkSoundEventDef>();

        public static void SetNetworkSoundEventDefs(NetworkSoundEventDef[] newDefs)
        {
            defs.Clear();
            foreach (var d in newDefs)
                if (d && !defs.Contains(d)) { d.index = (NetworkSoundEventIndex)defs.Count; defs.Add(d); }
        }

        public static NetworkSoundEventDef GetNetworkSoundEventDef(NetworkSoundEventIndex i) => (int)i >= 0 && (int)i < defs.Count ? defs[(int)i] : null;
        public static string GetEventNameFromNetworkIndex(NetworkSoundEventIndex i) { var d = GetNetworkSoundEventDef(i); return d ? d.eventName : null; }
    }
}
