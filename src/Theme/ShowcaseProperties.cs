/*
 * Holds two settable pixel-per-unit multipliers: one for the showcase selector and one for the
 * modules selector.
 */
namespace Assets.Scripts.Theme
{
    public class ShowcaseProperties
    {
        public float ShowcaseSelectorPixelPerUnitMultiplier { get; set; }
        public float ModulesSelectorPixelPerUnitMultiplier { get; set; }
    }
}
