namespace Assets.Scripts.Models
{
    /// <summary>
    /// The scrolling of a menu's grid; a menu without it does not scroll.
    /// </summary>
    [System.Serializable]
    public class ScrollMenuSettings
    {
    }
}
