// Stand-in for UnityEngine.Component: GEN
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
    public partial class Component : global::UnityEngine.Object
    {
        public GameObject gameObject { get; set; }
        public virtual T GetComponent<T>() => default;
        public virtual T GetComponentInChildren<T>() => default;
        public virtual T GetComponentInParent<T>() => default;
        public virtual T[] GetComponentsInChildren<T>() => default;
        public virtual T[] GetComponentsInChildren<T>(bool includeInactive) => default;
        public Transform transform { get; set; }
    }
}
