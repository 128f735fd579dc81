using UnityEngine.Events;

namespace Assets.Scripts.Models.Popups
{
    /// <summary>
    /// One answer button of a SimpleFlexibleQuestionPopupComponent.
    /// </summary>
    public class SimpleFlexibleQuestionButtonModel
    {
        /// <summary>
        /// Localisation key or text of the button.
        /// </summary>
        public string AnswerValue { get; set; }

        public bool DefaultSelected { get; set; }

        public UnityAction OnSelected { get; set; }
    }
}
