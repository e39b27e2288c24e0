// Stand-in for UnityEngine.Networking.NetworkReader: GEN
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
    public partial class NetworkReader
    {
        public virtual GameObject ReadGameObject() => default;
        public virtual int ReadInt32() => default;
        public virtual Vector3 ReadVector3() => default;
    }
}
