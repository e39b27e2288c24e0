// Stand-in for UnityEngine.ParticleSystemRenderer: a Renderer that keeps values.
namespace UnityEngine;

public partial class ParticleSystemRenderer : Renderer
{
}
