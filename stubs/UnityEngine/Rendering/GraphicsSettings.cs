// Stand-in for the Unity engine: GraphicsSettings (the namespace UnityEngine.Rendering is imported; no member is used).
namespace UnityEngine.Rendering
{
    public sealed class GraphicsSettings : Object
    {
        private GraphicsSettings()
        {
        }
    }
}
