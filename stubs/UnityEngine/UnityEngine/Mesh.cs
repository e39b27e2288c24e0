// Stand-in for UnityEngine.Mesh: GEN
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
    public partial class Mesh : global::UnityEngine.Object
    {
        public Mesh() { }
        public Matrix4x4[] bindposes { get; set; }
        public BoneWeight[] boneWeights { get; set; }
        public bool isReadable { get; set; }
        public virtual void MarkDynamic() { }
        public Vector3[] normals { get; set; }
        public virtual void RecalculateBounds() { }
        public int[] triangles { get; set; }
        public Vector2[] uv { get; set; }
        public int vertexCount { get; set; }
        public Vector3[] vertices { get; set; }
    }
}
