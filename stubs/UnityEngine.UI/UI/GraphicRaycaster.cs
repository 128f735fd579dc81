// Stand-in for the Unity engine: GraphicRaycaster (UnityEngine.UI), held as data only.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : BaseRaycaster
    {
    }
}
