// Stand-in for the game's HitBox: its world box is its transform's position, rotation and lossy scale (a unit cube).
using UnityEngine;

namespace RoR2
{
    public partial class HitBox : MonoBehaviour
    {
    }
}
