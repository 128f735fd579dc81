/*
 * Checks the last opened menu's selection every frame and plays the selected button's personal
 * soundtrack on a looping AudioSource, which is added to the object on first use. Update compares
 * the selected button only by reference. FindIdAndLaunchSoundtrack then compares soundtrack ids,
 * so moving between items that share a soundtrack keeps it playing. A change stops the sound and
 * coroutines in progress and starts PlayCoroutine only when the file exists under
 * BusinessPath.SoundtrackPath. PlayingSoundtrackId is set only once the clip has loaded.
 * SetVolumeSoundtrack must be started as a coroutine for the volume to change.
 */
using System.Collections;
using System.IO;
using Assets.Scripts.Business;
using Assets.Scripts.Components.Menu;
using Valvatro.Api.Common;
using UnityEngine;
using UnityEngine.Networking;

namespace Assets.Scripts.Helpers.Soundtrack
{
    /// <summary>
    /// Plays the soundtrack of the selected item: its personal soundtrack, from the local copy
    /// under BusinessPath.SoundtrackPath, while the item stays selected.
    /// </summary>
    public class SoundtrackHelperComponent : MonoBehaviour
    {
        private AudioSource _audioSource;
        private Button _selectedButton;
        /// <summary>
        /// The id last asked for. It is set before loading ends, so it differs from
        /// PlayingSoundtrackId while a clip loads or after a load failed.
        /// </summary>
        private string _launchedSoundtrackId;

        /// <summary>The personal soundtrack playing, or null.</summary>
        public string PlayingSoundtrackId { get; private set; }

        private AudioSource AudioSource
        {
            get
            {
                // Unity's overloaded == treats a destroyed AudioSource as null, so a new one is
                // added in that case.
                if (_audioSource == null)
                {
                    _audioSource = gameObject.AddComponent<AudioSource>();
                    _audioSource.loop = true;
                }
                return _audioSource;
            }
        }

        /// <summary>
        /// A change of the selected item starts its soundtrack, or stops the one playing.
        /// </summary>
        private void Update()
        {
            Button selected = SelectedButton();
            if (!ReferenceEquals(selected, _selectedButton))
            {
                FindIdAndLaunchSoundtrack();
            }
        }

        public void FindIdAndLaunchSoundtrack()
        {
            _selectedButton = SelectedButton();
            string soundtrackId = _selectedButton != null ? _selectedButton.PersonalSoundtrackId : null;
            if (soundtrackId == _launchedSoundtrackId) return;

            // This stops every coroutine running on this component, including a
            // SetVolumeSoundtrack started here and not yet finished.
            StopAllCoroutines();
            AudioSource.Stop();
            PlayingSoundtrackId = null;
            _launchedSoundtrackId = soundtrackId;
            // An id whose file is missing is still remembered above, so a file copied later plays
            // only after the selection moves to another soundtrack and back.
            if (!string.IsNullOrEmpty(soundtrackId) && File.Exists(Path.Combine(BusinessPath.SoundtrackPath, soundtrackId)))
            {
                StartCoroutine(PlayCoroutine(soundtrackId));
            }
        }

        /// <summary>
        /// Applies the soundtrack volume of the settings (0 to 100).
        /// </summary>
        public IEnumerator SetVolumeSoundtrack()
        {
            yield return null;
            if (ValvatroBusiness.Instance.Settings == null) yield break;
            // The 0 to 100 setting maps to 0 to 1: 50 gives 0.5, and 150 is clamped to 1.
            AudioSource.volume = Mathf.Clamp01(ValvatroBusiness.Instance.Settings.SoundtrackVolume / 100f);
        }

        private IEnumerator PlayCoroutine(string soundtrackId)
        {
            string path = Path.Combine(BusinessPath.SoundtrackPath, soundtrackId);
            using (UnityWebRequest request = UnityWebRequestMultimedia.GetAudioClip("file://" + path, AudioType.UNKNOWN))
            {
                yield return request.SendWebRequest();
                AudioClip clip = DownloadHandlerAudioClip.GetContent(request);
                // A load that gives no clip plays nothing and leaves PlayingSoundtrackId null.
                if (clip == null) yield break;

                AudioSource.clip = clip;
                AudioSource.Play();
                PlayingSoundtrackId = soundtrackId;
            }
        }

        /// <summary>
        /// Null when there is no menu manager, no open menu or no selected button.
        /// </summary>
        private static Button SelectedButton()
        {
            BaseMenuComponent menu = MenuManagerComponent.Instance != null ? MenuManagerComponent.Instance.LastMenuComponent : null;
            return menu != null ? menu.GetCurrentlySelectedButton() : null;
        }
    }
}
