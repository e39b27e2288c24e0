// Stand-in for the game's NetworkSoundEventDef: a named sound event the catalog gives an index.
using UnityEngine;

namespace RoR2
{
    public partial class NetworkSoundEventDef : ScriptableObject
    {
        public string eventName;
        public NetworkSoundEventIndex index = NetworkSoundEventIndex.Invalid;
    }
}
