// Stand-in for the game's NetworkStateMachine: the list of a body's networked state machines (nothing is sent).
using UnityEngine.Networking;

namespace RoR2
{
    public partial class NetworkStateMachine : NetworkBehaviour
    {
        public EntityStateMachine[] stateMachines = new EntityStateMachine[0];
    }
}
