// Stand-in for the game's HitBoxGroup: a named set of hit boxes.
using UnityEngine;

namespace RoR2
{
    public partial class HitBoxGroup : MonoBehaviour
    {
        public string groupName;
        public HitBox[] hitBoxes = new HitBox[0];
    }
}
