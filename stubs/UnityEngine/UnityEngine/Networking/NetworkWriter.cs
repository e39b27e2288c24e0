// Stand-in for UnityEngine.Networking.NetworkWriter: GEN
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

namespace UnityEngine.Networking
{
    public partial class NetworkWriter
    {
        public virtual void Write(GameObject v) { }
        public virtual void Write(Vector3 v) { }
        public virtual void Write(int v) { }
    }
}
