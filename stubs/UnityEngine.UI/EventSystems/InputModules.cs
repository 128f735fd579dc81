// Stand-in for the Unity engine: input modules and raycasters, held as data only (UnityEngine.EventSystems).
namespace UnityEngine.EventSystems
{
    public abstract class BaseInputModule : UIBehaviour
    {
    }

    public abstract class PointerInputModule : BaseInputModule
    {
    }

    /// <summary>Reads no input here: the project's own input code moves the selection and invokes the controls.</summary>
    public class StandaloneInputModule : PointerInputModule
    {
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
    }
}
