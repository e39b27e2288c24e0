// Stand-in for the game's SurvivorMannequinSlotController: a lobby slot's user (a value the host sets).
using UnityEngine;

namespace RoR2.SurvivorMannequins
{
    public partial class SurvivorMannequinSlotController : MonoBehaviour
    {
        public NetworkUser networkUser { get; set; }
    }
}
