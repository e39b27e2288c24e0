// Stand-in for UnityEngine.BoneWeight: GEN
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
    public partial struct BoneWeight
    {
        public int boneIndex0 { get => default; set { } }
        public int boneIndex1 { get => default; set { } }
        public int boneIndex2 { get => default; set { } }
        public int boneIndex3 { get => default; set { } }
        public float weight0 { get => default; set { } }
        public float weight1 { get => default; set { } }
        public float weight2 { get => default; set { } }
        public float weight3 { get => default; set { } }
    }
}
