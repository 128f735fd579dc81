/*
 * Static helpers that build popup content in code: a named child object carrying a Text, and a
 * button whose label is such a text child. They also provide a guarded selection call. AddButton
 * reuses AddText for its label, and both helpers return the new component so callers can keep it
 * or select it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Popups
{
    /// <summary>
    /// Draws the texts and buttons of the popups under their view.
    /// </summary>
    internal static class PopupControls
    {
        public static Text AddText(Transform parent, string name, string text)
        {
            var textObject = new GameObject(name);
            textObject.transform.SetParent(parent);
            Text component = textObject.AddComponent<Text>();
            component.text = text;
            return component;
        }

        public static Button AddButton(Transform parent, string label, UnityAction onClick)
        {
            var buttonObject = new GameObject(label);
            buttonObject.transform.SetParent(parent);
            Button button = buttonObject.AddComponent<Button>();
            AddText(buttonObject.transform, "Label", label);
            button.onClick.AddListener(onClick);
            return button;
        }

        public static void Select(Component target)
        {
            // Does nothing when there is no current event system or when the target is null, such
            // as a page with no entries.
            if (EventSystem.current != null && target != null)
            {
                EventSystem.current.SetSelectedGameObject(target.gameObject);
            }
        }
    }
}
