// Stand-in for the game's ModelLocator: where a body's model is (the model stays a child of the body).
using UnityEngine;

namespace RoR2
{
    public partial class ModelLocator : MonoBehaviour
    {
        public Transform _modelTransform;
        public Transform modelBaseTransform;

        public Transform modelTransform
        {
            get => _modelTransform;
            set => _modelTransform = value;
        }
    }
}
