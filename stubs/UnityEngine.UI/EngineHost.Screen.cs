// Stand-in for the Unity engine: the text "renderer" (EngineHost.RenderScreen) and the UI part of EngineHost.Reset.
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>
        /// The screen as text: one line for each active, visible object that shows a text, in hierarchy order (roots
        /// in creation order, children in sibling order), indented two spaces under the nearest shown ancestor.
        /// Text / TMP_Text: the text (line breaks as spaces; empty texts are not shown). Toggle: "[x] label" or
        /// "[ ] label" (the label is its first Text below, not shown again). InputField: "[text]", "[text_]" while
        /// it has focus. Dropdown: "&lt;caption&gt;". The line of the EventSystem's selected object, or else the first
        /// line below it, starts with "> " (others with two spaces); a selected object with no text below shows as
        /// "> (name)". Hidden: inactive objects, disabled components, and everything under a disabled Canvas or a
        /// CanvasGroup with alpha 0.
        /// </summary>
        public static string RenderScreen()
        {
            EventSystem eventSystem = EventSystem.current;
            GameObject selected = eventSystem != null ? eventSystem.currentSelectedGameObject : null;
            var lines = new List<ScreenLine>();
            foreach (GameObject root in RootObjects())
            {
                lines.AddRange(RenderObject(root, selected, new HashSet<Component>()));
            }

            var screen = new StringBuilder();
            foreach (ScreenLine line in lines)
            {
                screen.Append(line.Selected ? "> " : "  ").Append(' ', line.Depth * 2).Append(line.Text).Append('\n');
            }

            return screen.ToString();
        }

        static partial void OnReset()
        {
            EventSystem.ResetAll();
            Selectable.ResetAll();
        }

        private static List<ScreenLine> RenderObject(GameObject go, GameObject selected, HashSet<Component> shown)
        {
            var lines = new List<ScreenLine>();
            if (!go.activeSelf || go._destroyed || IsHidden(go))
            {
                return lines;
            }

            string text = TextOf(go, shown);
            var below = new List<ScreenLine>();
            foreach (Transform child in go.transform._children.ToArray())
            {
                below.AddRange(RenderObject(child.gameObject, selected, shown));
            }

            if (text != null)
            {
                lines.Add(new ScreenLine { Text = text, Selected = go == selected });
                foreach (ScreenLine line in below)
                {
                    line.Depth++;
                }
            }
            else if (go == selected)
            {
                if (below.Count > 0)
                {
                    below[0].Selected = true;
                }
                else
                {
                    lines.Add(new ScreenLine { Text = "(" + go.name + ")", Selected = true });
                }
            }

            lines.AddRange(below);
            return lines;
        }

        private static bool IsHidden(GameObject go)
        {
            foreach (Component component in go._components)
            {
                if (component is CanvasGroup group && group.enabled && group.alpha <= 0 || component is Canvas canvas && !canvas.enabled)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>What the object shows, or null; texts used by a control's line are added to shown.</summary>
        private static string TextOf(GameObject go, HashSet<Component> shown)
        {
            foreach (Component component in go._components)
            {
                if (!(component is Behaviour behaviour) || !behaviour.enabled || component._destroyed)
                {
                    continue;
                }

                switch (component)
                {
                    case Toggle _:
                        Component label = FirstText(go);
                        shown.Add(label);
                        return (((Toggle)component).isOn ? "[x] " : "[ ] ") + (label != null ? OneLine(ShownText(label)) : string.Empty);
                    case InputField field:
                        return "[" + OneLine(field.text) + (field.isFocused ? "_" : string.Empty) + "]";
                    case Dropdown dropdown:
                        shown.Add(dropdown.captionText);
                        return "<" + OneLine(dropdown.CaptionValue) + ">";
                }
            }

            foreach (Component component in go._components)
            {
                if (component is Graphic graphic && graphic.enabled && !graphic._destroyed && !shown.Contains(graphic))
                {
                    string text = ShownText(graphic);
                    if (!string.IsNullOrEmpty(text))
                    {
                        return OneLine(text);
                    }
                }
            }

            return null;
        }

        /// <summary>The first enabled Text or TMP_Text on the object or below it (active objects only).</summary>
        private static Component FirstText(GameObject go)
        {
            foreach (Graphic graphic in go.GetComponentsInChildren<Graphic>())
            {
                if (graphic.enabled && (graphic is Text || graphic is TMP_Text))
                {
                    return graphic;
                }
            }

            return null;
        }

        private static string ShownText(Component component)
        {
            switch (component)
            {
                case Text text:
                    return text.text;
                case TMP_Text tmpText:
                    return tmpText.text;
                default:
                    return null;
            }
        }

        private static string OneLine(string text)
        {
            return (text ?? string.Empty).Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
        }

        private sealed class ScreenLine
        {
            public string Text;
            public int Depth;
            public bool Selected;
        }
    }
}
