// Stand-in for UnityEngine.UI.LayoutElement: GEN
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

namespace UnityEngine.UI
{
    public partial class LayoutElement : global::UnityEngine.EventSystems.UIBehaviour
    {
        public bool ignoreLayout { get; set; }
    }
}
