// Stand-in for UnityEngine.GameObject: GEN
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
    public partial class GameObject : global::UnityEngine.Object
    {
        public GameObject(string name) { }
        public GameObject(string name, params Type[] components) { }
        public bool activeInHierarchy { get; set; }
        public virtual T AddComponent<T>() => default;
        public virtual T GetComponent<T>() => default;
        public virtual T GetComponentInChildren<T>() => default;
        public virtual T GetComponentInChildren<T>(bool includeInactive) => default;
        public virtual T[] GetComponentsInChildren<T>() => default;
        public virtual T[] GetComponentsInChildren<T>(bool includeInactive) => default;
        public virtual void SetActive(bool value) { }
        public Transform transform { get; set; }
    }
}
