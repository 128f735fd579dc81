using System;
using Assets.Scripts.Controllers.Applications;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Overlay
{
    /// <summary>
    /// Shows the application's loader for as long as it is not disposed.
    /// </summary>
    public class LoadingItem : IDisposable
    {
        /// <summary>
        /// The loading items alive: the loader stays while one is.
        /// </summary>
        private static int _count;

        public LoadingItem()
        {
            _count++;
            GameObject loader = ValvatroController.Instance.Loader;
            if (loader.GetComponents<Text>().Length == 0)
            {
                loader.AddComponent<Text>().text = LocalizationComponent.TranslateText("Messages.Loading");
            }
            loader.SetActive(true);
        }

        public void Dispose()
        {
            _count--;
            if (_count == 0)
            {
                ValvatroController.Instance.Loader.SetActive(false);
            }
        }
    }
}
