// Stand-in for the game's SurvivorMannequinSlotController: a lobby slot's survivor and user (values the host sets).
using UnityEngine;

namespace RoR2.SurvivorMannequins
{
    public partial class SurvivorMannequinSlotController : MonoBehaviour
    {
        public SurvivorDef currentSurvivorDef;
        public NetworkUser networkUser { get; set; }
        public Transform mannequinInstanceTransform;
        public bool loadoutDirty;
    }
}
