// Stand-in for UnityEngine.MonoBehaviour: the base of scripts; PlayerLoop sends its messages by reflection.
namespace UnityEngine;

public partial class MonoBehaviour : Behaviour
{
}
