// Stand-in for UnityEngine.DefaultExecutionOrder: orders a script's messages in the PlayerLoop.
namespace UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Class)]
public partial class DefaultExecutionOrder : System.Attribute
{
    public DefaultExecutionOrder(int order) { this.order = order; }
    public int order { get; }
}
