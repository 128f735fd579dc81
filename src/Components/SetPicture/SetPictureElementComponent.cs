/*
 * Builds one entry of the set-picture scroll list from its PictureResult. The entry gets a label
 * with the translated kind (background or poster) followed by the hash, and a click hands the
 * model to the parent's DataContext.Validate.
 */
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Components.ScrollList;
using Valvatro.Api.Common.Results;
using UnityEngine.UI;

namespace Assets.Scripts.Components.SetPicture
{
    /// <summary>
    /// One picture of the set-picture list: a button that chooses it.
    /// </summary>
    public class SetPictureElementComponent : AbstractScrollListElementComponent<PictureResult, SetPictureComponent>
    {
        public override void Refresh()
        {
            // A Button is added at run time when the object has none, so the click listener below
            // always has a target.
            Button button = GetComponent<Button>();
            if (button == null)
            {
                button = gameObject.AddComponent<Button>();
            }

            string kind = LocalizationComponent.TranslateText(Model.IsBackground ? "SetPicture.Background" : "SetPicture.Poster");
            PopupControls.AddText(transform, "Label", kind + " " + Model.Hash);
            button.onClick.AddListener(() => ScrollListParent.DataContext.Validate(Model));
        }

        public override void Focused()
        {
        }

        public override void Unfocused()
        {
        }
    }
}
