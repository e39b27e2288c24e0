// Stand-in for BepInEx.Configuration.ConfigEntryBase: GEN
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BepInEx.Configuration;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;

namespace BepInEx.Configuration
{
    public abstract partial class ConfigEntryBase
    {
    }
}
