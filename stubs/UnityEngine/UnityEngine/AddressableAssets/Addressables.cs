// Stand-in for UnityEngine.AddressableAssets.Addressables: GEN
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

namespace UnityEngine.AddressableAssets
{
    public static partial class Addressables
    {
        public static AsyncOperationHandle<T> LoadAssetAsync<T>(string key) => default;
    }
}
