// Stand-in for TMPro.TMP_Text: GEN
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

namespace TMPro
{
    public partial class TMP_Text : global::UnityEngine.UI.MaskableGraphic
    {
        public string text { get; set; }
    }
}
