using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Components.Menu
{
    /// <summary>
    /// Put on the menus above the home: Escape on the menu on screen goes back to the previous one.
    /// </summary>
    public class MenuBackComponent : MonoBehaviour, ICancelHandler
    {
        public void OnCancel(BaseEventData eventData)
        {
            var menu = GetComponent<BaseMenuComponent>();
            if (menu == MenuManagerComponent.Instance.LastMenuComponent)
            {
                MenuManagerComponent.Instance.GoToPreviousMenu();
            }
        }
    }
}
