using System;
using System.Collections;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Components.UI;
using UnityEngine;

namespace Assets.Scripts.Components.Auth
{
    /// <summary>
    /// Base of the drop-downs of the connect screen: a DropDown that opens a Popup of choices.
    /// </summary>
    public abstract class ConnectAbstractDropBox : MonoBehaviour
    {
        public DropDown DropDown;

        public ConnectComponent ConnectComponent;

        public Popup Popup { get; protected set; }

        public virtual void Init()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Fills the popup with the choices.
        /// </summary>
        public abstract IEnumerator Fill();

        /// <summary>
        /// Called by the subclass each frame.
        /// </summary>
        protected void BaseUpdate()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Shows the popup's choices again after they changed.
        /// </summary>
        protected void ReloadPopup()
        {
            throw new NotImplementedException();
        }
    }
}
