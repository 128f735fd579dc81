/*
 * Shows the collection's movie, TV show and episode counts in a view the user can close. Start
 * labels the close button and selects it. After that, Update rewrites the three texts every frame
 * from the controller's current state, so the view follows each new state without subscribing to
 * anything. The close button and the cancel event both destroy the whole game object.
 */
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Components.Popups;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components.NasStats
{
    /// <summary>
    /// Statistics of the collection: the counts of the last server state.
    /// </summary>
    public class CollectionStatsComponent : MonoBehaviour, ICancelHandler
    {
        [SerializeField]
        private Text _movies = null;
        [SerializeField]
        private Text _tvShows = null;
        [SerializeField]
        private Text _episodes = null;
        [SerializeField]
        private Button _closeButton = null;

        private void Start()
        {
            PopupControls.AddText(_closeButton.transform, "Label", "Button.Close".TranslateText());
            _closeButton.onClick.AddListener(() => Destroy(gameObject));
            _closeButton.Select();
        }

        /// <summary>
        /// The counts follow the state polled from the server.
        /// </summary>
        private void Update()
        {
            var state = ValvatroController.Instance.CurrentState;
            _movies.text = Line("CollectionStats.Movies", state.Movie);
            _tvShows.text = Line("CollectionStats.TvShows", state.TvShow);
            _episodes.text = Line("CollectionStats.Episodes", state.TvShowEpisode);
        }

        /// <summary>
        /// Joins the translated key and the count with one space, so a count of 12 gives the
        /// translation followed by " 12".
        /// </summary>
        private static string Line(string key, int count)
        {
            return string.Format("{0} {1}", key.TranslateText(), count);
        }

        /// <summary>
        /// Escape closes the view.
        /// </summary>
        void ICancelHandler.OnCancel(BaseEventData eventData)
        {
            Destroy(gameObject);
        }
    }
}
