// Stand-in for HG's BlendableVector3: a value with a blend weight.
using UnityEngine;

namespace HG.BlendableTypes
{
    public partial struct BlendableVector3
    {
        public Vector3 value;
        public float alpha;
        public static implicit operator BlendableVector3(Vector3 v) => new BlendableVector3 { value = v, alpha = 1f };
    }
}
