using Assets.Scripts.Business.CrossBarEnums;
using UnityEngine;

namespace Assets.Scripts.Models.MenuBar
{
    /// <summary>
    /// Put on a view to tell the crossbar what it is opened on.
    /// </summary>
    public class MenuBarContextHolder : MonoBehaviour
    {
        public object Source;

        public MenuBarContextsEnum ContextType;
    }
}
