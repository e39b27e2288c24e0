// Stand-in for UnityEngine.RaycastHit: GEN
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
    public partial struct RaycastHit
    {
        public Collider collider { get => default; set { } }
        public float distance { get => default; set { } }
        public Vector3 normal { get => default; set { } }
        public Vector3 point { get => default; set { } }
    }
}
