// Stand-in for UnityEngine.Transform: GEN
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
    public partial class Transform : global::UnityEngine.Component
    {
        public virtual Transform Find(string n) => default;
        public Vector3 forward { get; set; }
        public virtual void GetPositionAndRotation(out Vector3 position, out Quaternion rotation) => throw new NotImplementedException();
        public virtual int GetSiblingIndex() => default;
        public virtual Vector3 InverseTransformDirection(Vector3 d) => default;
        public virtual Vector3 InverseTransformPoint(Vector3 p) => default;
        public virtual bool IsChildOf(Transform p) => default;
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; }
        public Vector3 localScale { get; set; }
        public Matrix4x4 localToWorldMatrix { get; set; }
        public Vector3 lossyScale { get; set; }
        public Transform parent { get; set; }
        public Vector3 position { get; set; }
        public Vector3 right { get; set; }
        public virtual void Rotate(Vector3 axis, float angle, Space relativeTo) { }
        public Quaternion rotation { get; set; }
        public virtual void SetParent(Transform p, bool worldPositionStays) { }
        public virtual void SetPositionAndRotation(Vector3 position, Quaternion rotation) { }
        public virtual void SetSiblingIndex(int i) { }
        public virtual Vector3 TransformDirection(Vector3 d) => default;
        public virtual Vector3 TransformPoint(Vector3 p) => default;
        public virtual Vector3 TransformVector(Vector3 d) => default;
        public Vector3 up { get; set; }
        public Matrix4x4 worldToLocalMatrix { get; set; }
    }
}
