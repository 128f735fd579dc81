using System.Globalization;

namespace Assets.Scripts.Framework
{
    /// <summary>
    /// The language the interface is shown in.
    /// </summary>
    public class LanguageContext
    {
        public static LanguageContext Instance { get; } = new LanguageContext();

        public CultureInfo Culture { get; set; }
    }
}
