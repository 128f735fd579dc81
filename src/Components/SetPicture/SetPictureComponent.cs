using UnityEngine;
using Button = Valvatro.Api.Common.Button;

namespace Assets.Scripts.Components.SetPicture
{
    /// <summary>
    /// View choosing the picture of a button.
    /// </summary>
    public class SetPictureComponent : MonoBehaviour
    {
        public Button SelectedButton { get; set; }
    }
}
