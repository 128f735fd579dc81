/*
 * Pairs a menu code string with a background string as two settable properties.
 */
namespace Assets.Scripts.Theme
{
    class ThemeDefinitionBackground
    {
        public string MenuCode { get; set; }
        public string Background { get; set; }
    }
}
