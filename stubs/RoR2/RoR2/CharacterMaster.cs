// Stand-in for the game's CharacterMaster: spawns and tracks its body, with team, player and minion links.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
    public partial class CharacterMaster : NetworkBehaviour
    {
        static readonly List<CharacterMaster> instancesList = new List<CharacterMaster>();

        public GameObject bodyPrefab;
        public TeamIndex _teamIndex = TeamIndex.Monster;
        public bool isBoss, destroyOnBodyDeath = true;

        GameObject bodyInstanceObject;

        public TeamIndex teamIndex
        {
            get => _teamIndex;
            set
            {
                _teamIndex = value;
                var body = GetBody();
                if (body && body.teamComponent) body.teamComponent.teamIndex = value;
            }
        }

        public PlayerCharacterMasterController playerCharacterMasterController => GetComponent<PlayerCharacterMasterController>();
        public MinionOwnership minionOwnership => GetComponent<MinionOwnership>();

        public CharacterBody GetBody() => bodyInstanceObject ? bodyInstanceObject.GetComponent<CharacterBody>() : null;
        public GameObject GetBodyObject() => bodyInstanceObject ? bodyInstanceObject : null;

        public void OnEnable() { if (!instancesList.Contains(this)) instancesList.Add(this); }
        public void OnDisable() => instancesList.Remove(this);
        public void OnDestroy() => instancesList.Remove(this);

        // Instantiates the body prefab, links it to this master, sets its team; a player's body starts in its preferred state.
        public CharacterBody SpawnBody(Vector3 position, Quaternion rotation)
        {
            if (!bodyPrefab) return null;
            // The body is only instantiated locally here; in the game the server also spawns it
            // over the network.
            GameObject bodyObject = Instantiate(bodyPrefab, position, rotation);
            CharacterBody body = bodyObject.GetComponent<CharacterBody>();
            if (!body) return null;
            bodyInstanceObject = bodyObject;
            body.masterObject = gameObject;
            var team = body.teamComponent;
            if (team) team.teamIndex = teamIndex;
            if (playerCharacterMasterController && body.preferredInitialStateType.stateType != null)
            {
                var machine = EntityStateMachine.FindByCustomName(bodyObject, "Body");
                if (machine) machine.initialStateType = body.preferredInitialStateType;
            }
            body.RecalculateStats();
            return body;
        }

        public void OnBodyDeath(CharacterBody body)
        {
            if (destroyOnBodyDeath && !playerCharacterMasterController) Destroy(gameObject, 1f);
        }

        public void OnBodyDestroyed(CharacterBody body)
        {
            if (body && body.gameObject == bodyInstanceObject) bodyInstanceObject = null;
        }
    }
}
