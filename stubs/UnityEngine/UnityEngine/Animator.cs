// Stand-in for UnityEngine.Animator: GEN
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;

namespace UnityEngine
{
    public partial class Animator : global::UnityEngine.Behaviour
    {
        public virtual int GetLayerIndex(string n) => default;
        public virtual bool HasState(int layer, int hash) => default;
        public AnimatorControllerParameter[] parameters { get; set; }
        public virtual void Play(string s, int layer, float t) { }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public virtual void SetFloat(int id, float v) { }
        public virtual void SetFloat(string n, float v) { }
        public float speed { get; set; }
        public static int StringToHash(string n) => default;
        public virtual void Update(float dt) { }
    }
}
