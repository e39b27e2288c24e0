// Stand-in for UnityEngine.LayerMask: GEN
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
    public partial struct LayerMask
    {
        public static implicit operator LayerMask(int i) => default;
        public static implicit operator int(LayerMask m) => default;
    }
}
