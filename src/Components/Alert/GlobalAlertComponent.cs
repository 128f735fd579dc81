using System.Collections;
using System.Linq;
using Assets.Scripts.Business;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Alert
{
    /// <summary>
    /// Popup showing a broadcast alert once: closing it records its index.
    /// </summary>
    public class GlobalAlertComponent : MonoBehaviour
    {
        public Text Message;

        public Button CloseButton;

        private int _index;

        /// <summary>
        /// Shows the alert's text, the lines after its "#GlobalAlertN" header.
        /// </summary>
        public void Prepare(string content, int index)
        {
            _index = index;
            Message.text = string.Join("\n", content.Split('\n').Skip(1)).Trim();
            CloseButton.onClick.AddListener(Close);
            CloseButton.Select();
        }

        private void Close()
        {
            ValvatroBusiness.Instance.Configuration.LastGlobalAlertIndex = _index;
            ValvatroBusiness.Instance.SaveConfiguration();
            Destroy(gameObject);
        }

        public IEnumerator WaitForClose()
        {
            while (this != null)
            {
                yield return null;
            }
        }
    }
}
