// Stand-in for the game's SkinDef: renderer infos, object activations and mesh swaps, stored relative to rootObject and applied to a model
using System;
using UnityEngine;

namespace RoR2
{
    public partial class SkinDef : ScriptableObject
    {
        [Serializable] public struct GameObjectActivation { public GameObject gameObject; public bool shouldActivate; }
        [Serializable] public struct MeshReplacement { public Renderer renderer; public Mesh mesh; }

        public SkinDef[] baseSkins = new SkinDef[0];
        public Sprite icon;
        public string nameToken;
        public UnlockableDef unlockableDef;
        public GameObject rootObject;
        public CharacterModel.RendererInfo[] rendererInfos = new CharacterModel.RendererInfo[0];
        public GameObjectActivation[] gameObjectActivations = new GameObjectActivation[0];
        public MeshReplacement[] meshReplacements = new MeshReplacement[0];

        public virtual void Apply(GameObject modelObject)
        {
            if (!modelObject) return;
            foreach (var b in baseSkins) if (b) b.Apply(modelObject);
            var model = modelObject.GetComponent<CharacterModel>();
            if (rendererInfos.Length > 0 && model)
            {
                var infos = (CharacterModel.RendererInfo[])rendererInfos.Clone();
                for (int i = 0; i < infos.Length; i++) infos[i].renderer = Counterpart(infos[i].renderer, modelObject)?.GetComponent<Renderer>();
                model.baseRendererInfos = Array.FindAll(infos, r => r.renderer);
            }
            foreach (var a in gameObjectActivations)
            {
                var t = Counterpart(a.gameObject ? a.gameObject.transform : null, modelObject);
                if (t) t.gameObject.SetActive(a.shouldActivate);
            }
            foreach (var m in meshReplacements)
            {
                var t = Counterpart(m.renderer ? m.renderer.transform : null, modelObject);
                if (!t) continue;
                var smr = t.GetComponent<SkinnedMeshRenderer>();
                var mf = t.GetComponent<MeshFilter>();
                if (smr) smr.sharedMesh = m.mesh; else if (mf) mf.sharedMesh = m.mesh;
            }
        }

        // The object at the same path under modelObject as `c` has under rootObject.
        Transform Counterpart(Component c, GameObject modelObject)
        {
            if (!c) return null;
            var root = rootObject ? rootObject.transform : null;
            if (!root || root == modelObject.transform) return c.transform;
            var path = new System.Collections.Generic.List<string>();
            var t = c.transform;
            for (; t && t != root; t = t.parent) path.Insert(0, t.name);
            if (!t) return null;
            var found = modelObject.transform;
            foreach (var n in path) { found = found.Find(n); if (!found) return null; }
            return found;
        }
    }
}
