using System.Collections;
using Assets.Scripts.Helpers.PlayerHelpers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Playback
{
    /// <summary>
    /// Popup asking the playback options of a media. Its button starts the playback: the media is
    /// recorded as the last one played and the popup closes.
    /// </summary>
    public class AskPlaybackOptionsComponent : MonoBehaviour
    {
        public Text Title;

        /// <summary>
        /// Starts the playback; selected when the popup takes the focus.
        /// </summary>
        public UnityEngine.UI.Button PlayButton;

        private bool _isClosed;

        public PlayBackInformation CurrentPlayBackInformation { get; set; }

        public IEnumerator Init()
        {
            Title.text = CurrentPlayBackInformation.MediaToDisplay;
            PlayButton.GetComponent<Text>().text = LocalizationComponent.TranslateText("Playback.Play");
            PlayButton.onClick.AddListener(Play);
            yield break;
        }

        /// <summary>
        /// Ends when the popup is closed.
        /// </summary>
        public IEnumerator WaitForClose()
        {
            while (!_isClosed)
            {
                yield return null;
            }
        }

        private void Play()
        {
            LastVideoPlayedInfo.Set(CurrentPlayBackInformation.ContextualPath, CurrentPlayBackInformation.CurrentMedia);
            _isClosed = true;
            Destroy(gameObject);
        }
    }
}
