using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Components.Stage;
using Valvatro.Api.Common;
using UnityEngine;
using UnityEngine.UI;
using Button = Valvatro.Api.Common.Button;

namespace Assets.Scripts.Components.Menu
{
    /// <summary>
    /// One menu screen built from a server menu: its model, the buttons in display order, sort and
    /// filters, and the fade and refresh steps that subclasses fill in.
    /// </summary>
    public abstract class BaseMenuComponent : MonoBehaviour
    {
        /// <summary>
        /// The server menu shown by this component.
        /// </summary>
        public Valvatro.Api.Common.Menu MenuModel { get; set; }

        /// <summary>
        /// The model's buttons once sorted and filtered, in display order.
        /// </summary>
        public List<Button> CurrentOrdering { get; protected set; }

        public string SortMethod { get; set; }

        public virtual bool CanOrderButtons
        {
            get { throw new NotImplementedException(); }
        }

        public virtual bool CanFilterButtons
        {
            get { throw new NotImplementedException(); }
        }

        public virtual bool GoBackIfEmptyIsAllowed
        {
            get { throw new NotImplementedException(); }
        }

        public virtual bool IsSortBarAllowed()
        {
            throw new NotImplementedException();
        }

        public virtual Button GetCurrentlySelectedButton()
        {
            throw new NotImplementedException();
        }

        public virtual void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }

        public void EnableFilter(string filter)
        {
            throw new NotImplementedException();
        }

        public void DisableFilter(string filter)
        {
            throw new NotImplementedException();
        }

        public IEnumerator AskMenuFromServerCoroutine()
        {
            throw new NotImplementedException();
        }

        public IEnumerator AskToRefreshMenuCoroutine()
        {
            throw new NotImplementedException();
        }

        public IEnumerator AskToRefreshButtonCoroutine(Button button)
        {
            yield return OnRefreshButtonCoroutine(button);
        }

        protected virtual IEnumerator InitMenuCoroutine()
        {
            throw new NotImplementedException();
        }

        protected virtual Selectable GetEntranceSelectable()
        {
            throw new NotImplementedException();
        }

        protected virtual IEnumerator OnFadeInCoroutine()
        {
            throw new NotImplementedException();
        }

        protected virtual IEnumerator OnActionBeforeFadeOutCoroutine()
        {
            throw new NotImplementedException();
        }

        protected virtual IEnumerator OnFadeOutCoroutine()
        {
            throw new NotImplementedException();
        }

        protected virtual IEnumerator OnMenuRequestFromServer()
        {
            throw new NotImplementedException();
        }

        protected virtual IEnumerator OnRefreshMenuCoroutine()
        {
            throw new NotImplementedException();
        }

        protected virtual IEnumerator OnRefreshButtonCoroutine(Button button)
        {
            throw new NotImplementedException();
        }

        protected virtual StageComponent[] GetMenuStages()
        {
            throw new NotImplementedException();
        }
    }
}
