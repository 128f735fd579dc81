using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Menu
{
    /// <summary>
    /// A menu of a collection, a group, a category or a TV show: its title, its letter menu and
    /// its buttons.
    /// </summary>
    public class GridMenuComponent : BaseMenuComponent
    {
        Text _title;

        /// <summary>
        /// The name shown above the buttons (the opened button's text).
        /// </summary>
        public string Title { get; set; }

        public LetterMenuComponent LetterMenu { get; private set; }

        protected override IEnumerator InitMenuCoroutine()
        {
            var titleObject = new GameObject("Title");
            titleObject.transform.SetParent(transform, false);
            _title = titleObject.AddComponent<Text>();
            _title.text = Title;

            var letterObject = new GameObject("Letters");
            letterObject.transform.SetParent(transform, false);
            LetterMenu = letterObject.AddComponent<LetterMenuComponent>();
            LetterMenu.Target = this;
            yield break;
        }

        /// <summary>
        /// Redraws the buttons and the letters, left of a button going to its initial.
        /// </summary>
        protected override IEnumerator OnRefreshMenuCoroutine()
        {
            yield return base.OnRefreshMenuCoroutine();
            if (LetterMenu == null) yield break;

            yield return LetterMenu.AskMenuFromServerCoroutine();
            foreach (var view in ButtonViews)
            {
                var navigation = view.Key.navigation;
                navigation.selectOnLeft = LetterMenu.GetLetterButton(LetterMenuComponent.InitialOf(view.Value.Text));
                view.Key.navigation = navigation;
            }
        }

        /// <summary>
        /// Selects the first button whose text starts with the letter.
        /// </summary>
        public void JumpTo(string letter)
        {
            var target = ButtonViews.FirstOrDefault(k => LetterMenuComponent.InitialOf(k.Value.Text) == letter).Key;
            if (target != null)
            {
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(target.gameObject);
            }
        }

        /// <summary>
        /// The UI button showing the first button with this initial.
        /// </summary>
        public Selectable GetFirstButton(string letter)
        {
            return ButtonViews.FirstOrDefault(k => LetterMenuComponent.InitialOf(k.Value.Text) == letter).Key;
        }
    }
}
