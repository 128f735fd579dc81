using Assets.Scripts.Components.Synopsis;
using Valvatro.Api.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Menu
{
    /// <summary>
    /// The media details panel shared by the synopsis and season pages: title, release year and
    /// duration, technical info.
    /// </summary>
    public class GlobalSynopsisComponent : MonoBehaviour
    {
        [SerializeField] Text _title;
        [SerializeField] ReleaseYearAndDurationComponent _releaseYearAndDuration;
        [SerializeField] Text _technicalInfo;

        public Media Media { get; set; }

        /// <summary>
        /// Shows Media; on a synopsis page, the synopsis' media.
        /// </summary>
        public void Refresh()
        {
            var synopsis = GetComponent<BaseMenuComponent>() as SynopsisComponent;
            if (synopsis != null && synopsis.Media != null)
            {
                Media = synopsis.Media;
            }

            if (Media == null) return;

            _title.text = Media.Title;
            _releaseYearAndDuration.SetValues(Media.ReleaseDate, Media.TechnicalInfo?.Runtime);
            _technicalInfo.text = Media.TechnicalInfo?.Container;
        }
    }
}
