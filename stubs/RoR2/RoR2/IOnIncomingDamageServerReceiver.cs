// Stand-in for the game's IOnIncomingDamageServerReceiver: components on a victim that see each hit before it lands.
namespace RoR2
{
    public partial interface IOnIncomingDamageServerReceiver
    {
        void OnIncomingDamageServer(DamageInfo damageInfo);
    }
}
