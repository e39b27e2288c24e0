// Stand-in for the game's HurtBoxGroup: a model's hurt boxes and the main one.
using UnityEngine;

namespace RoR2
{
    public partial class HurtBoxGroup : MonoBehaviour
    {
        public HurtBox[] hurtBoxes = new HurtBox[0];
        public HurtBox mainHurtBox;
        public int bullseyeCount;
    }
}
