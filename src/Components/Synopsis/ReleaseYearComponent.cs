/*
 * Formats a media's release year and running time into UI Text fields. The combined component
 * passes each value to its own child component, then shows a separator only when both values will
 * actually be displayed. When shown, the separator is stretched to fill its parent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Synopsis
{
    public class DurationComponent : MonoBehaviour
    {
        [SerializeField] Text _value;

        /// <summary>
        /// The duration is in seconds. A null duration blanks the text.
        /// </summary>
        public void SetValue(int? duration)
        {
            if (!duration.HasValue)
            {
                _value.text = null;
                return;
            }

            var span = System.TimeSpan.FromSeconds(duration.Value);
            // Days are folded into the hour count so long durations are not cut short: 93784 s is
            // 1 day 2 h 3 min 4 s and shows as "26:03". Minutes are zero-padded to two digits and
            // seconds are dropped.
            _value.text = string.Format("{0}:{1:D2}", span.Hours + span.Days * 24, span.Minutes);
        }
    }

    public class ReleaseYearAndDurationComponent : MonoBehaviour
    {
        [SerializeField] ReleaseYearComponent _releaseYear;
        [SerializeField] GameObject _separator;
        [SerializeField] DurationComponent _duration;

        public void SetValues(long? releaseYear, int? duration)
        {
            _releaseYear.SetValue(releaseYear);
            _duration.SetValue(duration);
            // A year of zero is treated as missing, the same as in ReleaseYearComponent, which
            // blanks its text for zero. This keeps the separator from standing next to an empty
            // year.
            if (duration.HasValue && releaseYear.HasValue && releaseYear.Value != 0)
            {
                _separator.SetActive(true);
                var rect = _separator.GetComponent<RectTransform>();

                // Anchors at 0 and 1 with zero offsets make the separator cover its parent rect
                // exactly.
                rect.anchorMin = Vector2.zero;
                rect.anchorMax = Vector2.one;
                rect.pivot = new Vector2(0.5f, 0.5f);
                rect.offsetMin = Vector2.zero;
                rect.offsetMax = Vector2.zero;
            }
            else
            {
                _separator.SetActive(false);
            }
        }
    }

    public class ReleaseYearComponent : MonoBehaviour
    {
        [SerializeField] Text _value;

        /// <summary>
        /// The value is DateTime ticks, not a year number; only the year part of that date is
        /// displayed.
        /// </summary>
        public void SetValue(long? ticks)
        {
            if (!ticks.HasValue || ticks.Value == 0)
            {
                _value.text = null;
                return;
            }

            _value.text = new System.DateTime(ticks.Value).Year.ToString();
        }
    }
}
