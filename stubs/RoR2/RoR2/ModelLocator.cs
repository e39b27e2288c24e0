// Stand-in for the game's ModelLocator: where a body's model is (the model stays a child of the body).
using System;
using UnityEngine;

namespace RoR2
{
    public partial class ModelLocator : MonoBehaviour
    {
        public Transform _modelTransform;
        public Transform modelBaseTransform;
        public bool autoUpdateModelTransform = true, dontDetatchFromParent, noCorpse, dontReleaseModelOnDeath, preserveModel, normalizeToFloor;
        public event Action<Transform> onModelChanged;

        public Transform modelTransform
        {
            get => _modelTransform;
            set { _modelTransform = value; onModelChanged?.Invoke(value); }
        }
    }
}
