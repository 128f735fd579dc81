using Valvatro.Api.Common;

namespace Assets.Scripts.Components.Menu.SeasonDetails
{
    /// <summary>
    /// Detail page of a TV show season: its episodes in order.
    /// </summary>
    public class SeasonDetailsMenu : GridMenuComponent
    {
        protected override string GetButtonText(Button button)
        {
            return button.Episode + " " + button.Text;
        }
    }
}
