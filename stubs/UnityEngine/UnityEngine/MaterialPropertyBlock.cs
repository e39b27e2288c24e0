// Stand-in for UnityEngine.MaterialPropertyBlock: GEN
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
    public partial class MaterialPropertyBlock
    {
        public MaterialPropertyBlock() { }
        public virtual void SetColor(string n, Color c) { }
        public virtual void SetFloat(int id, float f) { }
        public virtual void SetFloat(string n, float f) { }
    }
}
