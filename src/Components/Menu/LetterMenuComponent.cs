using System;
using System.Collections;
using System.Linq;
using Assets.Scripts.Models.MenuBar;
using Valvatro.Api.Common;
using UnityEngine.UI;
using Button = Valvatro.Api.Common.Button;

namespace Assets.Scripts.Components.Menu
{
    /// <summary>
    /// The initials of a menu's buttons, in alphabetical order; Return on one selects the menu's first
    /// button with that initial.
    /// </summary>
    public class LetterMenuComponent : BaseMenuComponent
    {
        public GridMenuComponent Target { get; set; }

        public override bool CanOrderButtons
        {
            get { return false; }
        }

        public override bool CanFilterButtons
        {
            get { return false; }
        }

        public override bool GoBackIfEmptyIsAllowed
        {
            get { return false; }
        }

        /// <summary>
        /// The upper-case first letter or digit of a text, "#" for anything else.
        /// </summary>
        public static string InitialOf(string text)
        {
            if (string.IsNullOrEmpty(text) || !char.IsLetterOrDigit(text[0])) return "#";
            return char.ToUpperInvariant(text[0]).ToString();
        }

        public Selectable GetLetterButton(string letter)
        {
            return ButtonViews.FirstOrDefault(k => k.Value.Text == letter).Key;
        }

        /// <summary>
        /// The letters come from the target menu, as the server gave it.
        /// </summary>
        protected override IEnumerator OnMenuRequestFromServer()
        {
            var letters = (Target.CurrentOrdering ?? new System.Collections.Generic.List<Button>()).Select(k => InitialOf(k.Text)).Distinct().OrderBy(k => k, StringComparer.Ordinal);
            MenuModel = new Valvatro.Api.Common.Menu
            {
                Id = Guid.Empty,
                Code = MenuCode.Groups,
                Name = Target.MenuModel.Name,
                Buttons = letters.Select(k => new Button { Id = Guid.Empty, Type = ButtonType.Group, Text = k }).ToArray()
            };
            CurrentOrdering = MenuModel.Buttons.ToList();
            yield break;
        }

        protected override IEnumerator OnRefreshMenuCoroutine()
        {
            yield return base.OnRefreshMenuCoroutine();
            foreach (var view in ButtonViews)
            {
                // A letter is no item: the crossbar has nothing to act on.
                Destroy(view.Key.GetComponent<MenuBarContextHolder>());
                var navigation = view.Key.navigation;
                navigation.selectOnRight = Target.GetFirstButton(view.Value.Text);
                view.Key.navigation = navigation;
            }
        }

        protected override void OnButtonSubmit(Button button)
        {
            Target.JumpTo(button.Text);
        }
    }
}
