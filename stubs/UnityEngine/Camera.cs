// Stand-in for the Unity engine: Camera (nothing is drawn).
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
    }
}
