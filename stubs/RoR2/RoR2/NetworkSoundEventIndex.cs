// Stand-in for the game's NetworkSoundEventIndex (an index into NetworkSoundEventCatalog).
namespace RoR2
{
    public enum NetworkSoundEventIndex
    {
        Invalid = -1,
    }
}
