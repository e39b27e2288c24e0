// Stand-in for the game's Wave: a sine wave's amplitude, frequency and offset.
namespace RoR2
{
    public partial struct Wave
    {
        public float amplitude, frequency, cycleOffset;
    }
}
