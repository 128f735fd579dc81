/*
 * Shows a translated message in the first Text found under this object. That Text is looked up
 * once, in Awake, so SetMessage needs Awake to have run.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.ScrollList
{
    public class IsEmptyComponent : MonoBehaviour
    {
        private Text _emptyMessage;

        private void Awake()
        {
            _emptyMessage = GetComponentInChildren<Text>();
        }

        protected virtual void OnEnable()
        {
        }

        public void SetMessage(string emptyMessage)
        {
            _emptyMessage.text = LocalizationComponent.TranslateText(emptyMessage);
        }
    }
}
