// Stand-in for UnityEngine.AddressableAssets.Addressables: a key registry the host fills.
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets;

public static partial class Addressables
{
    static readonly Dictionary<string, Object> keys = new Dictionary<string, Object>();
    public static void Register(string key, Object asset) => keys[key] = asset;
    public static AsyncOperationHandle<T> LoadAssetAsync<T>(string key) =>
        new AsyncOperationHandle<T>(key != null && keys.TryGetValue(key, out var a) && a is T t ? t : default);
}
