// Stand-in for UnityEngine.Texture2D: GEN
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
    public partial class Texture2D : global::UnityEngine.Texture
    {
        public Texture2D(int w, int h, TextureFormat f, bool mipChain) { }
        public virtual void Apply() { }
        public virtual void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public virtual void SetPixel(int x, int y, Color c) { }
        public virtual void SetPixels(Color[] c) { }
        public static Texture2D whiteTexture { get; set; }
    }
}
