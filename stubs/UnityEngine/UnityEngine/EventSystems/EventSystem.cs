// Stand-in for UnityEngine.EventSystems.EventSystem: GEN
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

namespace UnityEngine.EventSystems
{
    public partial class EventSystem : global::UnityEngine.EventSystems.UIBehaviour
    {
        public GameObject currentSelectedGameObject { get; set; }
    }
}
