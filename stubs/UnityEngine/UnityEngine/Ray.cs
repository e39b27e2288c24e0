// Stand-in for UnityEngine.Ray: GEN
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
    public partial struct Ray
    {
        public Vector3 direction { get => default; set { } }
        public Vector3 GetPoint(float distance) => default;
        public Vector3 origin { get => default; set { } }
    }
}
