using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Components.Synopsis;
using Valvatro.Api.Common;
using UnityEngine;
using Button = Valvatro.Api.Common.Button;

namespace Assets.Scripts.Components.Menu
{
    /// <summary>
    /// The stack of open menus: the last one is on screen, the first one is the home showcase.
    /// </summary>
    public class MenuManagerComponent : MonoBehaviour
    {
        public static MenuManagerComponent Instance { get; private set; }

        private readonly List<BaseMenuComponent> _menus = new List<BaseMenuComponent>();

        /// <summary>
        /// Open menus, oldest first.
        /// </summary>
        public IEnumerable<BaseMenuComponent> Menus
        {
            get { return _menus; }
        }

        public BaseMenuComponent LastMenuComponent
        {
            get { return _menus.LastOrDefault(); }
        }

        /// <summary>
        /// The menu under the last one, null when fewer than two menus are open.
        /// </summary>
        public BaseMenuComponent PreviousMenuComponent
        {
            get { return _menus.Count > 1 ? _menus[_menus.Count - 2] : null; }
        }

        public BaseMenuComponent MainShowcaseMenuComponent { get; private set; }

        /// <summary>
        /// The most recently opened synopsis, if any.
        /// </summary>
        public SynopsisComponent CurrentSynopsis
        {
            get { return _menus.OfType<SynopsisComponent>().LastOrDefault(); }
        }

        public bool IsCurrentMenuAGroup
        {
            get { return LastMenuComponent?.MenuModel?.Code == MenuCode.GroupMenu; }
        }

        public bool IsCurrentMenuIsMainMenu
        {
            get { return LastMenuComponent != null && LastMenuComponent == MainShowcaseMenuComponent; }
        }

        void Awake()
        {
            Instance = this;
        }

        public IEnumerator LoadMainMenu()
        {
            throw new NotImplementedException();
        }

        public IEnumerator LoadSearchMenu()
        {
            throw new NotImplementedException();
        }

        public IEnumerator LoadFavouriteScenesMenu(Button movieButton, Action<FavouriteScenesMenuComponent> onLoaded)
        {
            throw new NotImplementedException();
        }

        public IEnumerator ShowMediaCoroutine(Button mediaButton, string animationDirection)
        {
            throw new NotImplementedException();
        }

        public IEnumerator RefreshMenu(Guid menuId)
        {
            throw new NotImplementedException();
        }

        public IEnumerator ReloadCurrentMenu()
        {
            throw new NotImplementedException();
        }

        public IEnumerator ReloadActiveMenusCoroutine()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Every open menu showing the server menu with this id.
        /// </summary>
        public IEnumerable<BaseMenuComponent> GetMenusFromId(Guid menuId)
        {
            return _menus.Where(menu => menu.MenuModel != null && menu.MenuModel.Id == menuId).ToList();
        }

        public BaseMenuComponent GetLetterMenu()
        {
            throw new NotImplementedException();
        }

        public bool IsPreviousMenuASynopsis()
        {
            return PreviousMenuComponent is SynopsisComponent;
        }

        public bool IsCurrentMenuContainsNextShowcase()
        {
            throw new NotImplementedException();
        }

        public void CloseSynopsis(SynopsisComponent synopsis)
        {
            throw new NotImplementedException();
        }

        public void GoToPreviousMenu()
        {
            throw new NotImplementedException();
        }

        public void GoToHomeMenu()
        {
            throw new NotImplementedException();
        }
    }
}
