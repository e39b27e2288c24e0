// Stand-in for the game's NamedAssetCollection<T>: a content pack's list of one kind of asset, found by name.
using System;
using System.Collections;
using System.Collections.Generic;

namespace RoR2.ContentManagement
{
    public partial class NamedAssetCollection<TAsset> : IEnumerable<TAsset>
    {
        readonly List<TAsset> assets = new List<TAsset>();
        readonly Func<TAsset, string> nameProvider;

        public NamedAssetCollection(Func<TAsset, string> nameProvider) { this.nameProvider = nameProvider; }

        public int Length => assets.Count;
        public int Count => assets.Count;
        public TAsset this[int i] => assets[i];
        public void Add(TAsset[] newAssets) { foreach (var a in newAssets) if (a != null && !assets.Contains(a)) assets.Add(a); }
        public void Clear() => assets.Clear();
        public void CopyFrom(NamedAssetCollection<TAsset> other) { assets.Clear(); assets.AddRange(other.assets); }
        public TAsset Find(string assetName) => assets.Find(a => nameProvider(a) == assetName);
        public TAsset[] ToArray() => assets.ToArray();
        public IEnumerator<TAsset> GetEnumerator() => assets.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => assets.GetEnumerator();
    }
}
