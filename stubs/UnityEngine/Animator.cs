// Stand-in for the Unity engine: Animator (held in a field only; nothing animates).
namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
    }
}
