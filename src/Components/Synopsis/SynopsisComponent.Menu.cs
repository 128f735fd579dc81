using Assets.Scripts.Components.Stage;

namespace Assets.Scripts.Components.Synopsis
{
    /// <summary>
    /// Menu half of the synopsis page: its slide tweens.
    /// </summary>
    public partial class SynopsisComponent
    {
        void Awake()
        {
            _fromLeft = MainPanel.AddComponent<TweenRectTransform>();
            _fromRight = MainPanel.AddComponent<TweenRectTransform>();
        }
    }
}
