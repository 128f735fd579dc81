/*
 * An overlay that adds a translated loading text as a child when it awakes and stays until its
 * owner calls Destroy, which removes the whole game object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.PutInCache
{
    /// <summary>
    /// Overlay shown while a long operation runs.
    /// </summary>
    public class LoadingOverlayComponent : MonoBehaviour
    {
        private void Awake()
        {
            var loader = new GameObject("Loader");
            loader.transform.SetParent(transform);
            loader.AddComponent<Text>().text = LocalizationComponent.TranslateText("Messages.Loading");
        }

        public void Destroy()
        {
            Destroy(gameObject);
        }
    }
}
