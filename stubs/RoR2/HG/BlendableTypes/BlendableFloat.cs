// Stand-in for HG's BlendableFloat: a value with a blend weight.
namespace HG.BlendableTypes
{
    public partial struct BlendableFloat
    {
        public float value, alpha;
        public static implicit operator BlendableFloat(float v) => new BlendableFloat { value = v, alpha = 1f };
    }
}
