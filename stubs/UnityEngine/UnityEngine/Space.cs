// Stand-in for UnityEngine.Space: world or local axes for Transform.Rotate.
namespace UnityEngine;

public enum Space { World, Self }
