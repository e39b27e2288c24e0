// Stand-in for the game's NamedAssetCollection<T>: a content pack's list of one kind of asset, found by name.
using System;
using System.Collections;
using System.Collections.Generic;

namespace RoR2.ContentManagement
{
    public partial class NamedAssetCollection<TAsset> : IEnumerable<TAsset>
    {
        readonly List<TAsset> assets = new List<TAsset>();

        public NamedAssetCollection(Func<TAsset, string> nameProvider) { }

        public void Add(TAsset[] newAssets) { foreach (var a in newAssets) if (a != null && !assets.Contains(a)) assets.Add(a); }
        public IEnumerator<TAsset> GetEnumerator() => assets.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => assets.GetEnumerator();
    }
}
