using System;
using UnityEngine;

namespace Assets.Scripts.Components.Auth
{
    /// <summary>
    /// The connect screen: the chosen account, server and collection, and the Connect button.
    /// </summary>
    public class ConnectComponent : MonoBehaviour
    {
        public CanvasGroup CanvasGroup;

        public UnityEngine.UI.Button ConnectButton;

        public UnityEngine.UI.Button OfflineWithServerButton;

        public ConnectUser SelectedUser { get; set; }

        public ConnectServer SelectedServer { get; set; }

        public Collection SelectedCollection { get; set; }

        /// <summary>
        /// Connects to the selected collection.
        /// </summary>
        public void Connect()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gives the selection to the screen's default control.
        /// </summary>
        public void SetDefaultSelectedElement()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Asks a new name for the collection.
        /// </summary>
        public void ShowRenameCollectionPopup(string collection)
        {
            throw new NotImplementedException();
        }

        public void DeleteCollection(string collection)
        {
            throw new NotImplementedException();
        }
    }
}
