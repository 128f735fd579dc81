using System;
using System.Globalization;

namespace Assets.Scripts.Framework
{
    /// <summary>
    /// Loads the translations and switches the interface language.
    /// </summary>
    public static class LanguageLoader
    {
        /// <summary>
        /// Loads the translation resources, once at start.
        /// </summary>
        public static void LoadRessource()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Makes culture the interface language.
        /// </summary>
        public static void SetCultureInfo(CultureInfo culture)
        {
            LanguageContext.Instance.Culture = culture;
        }
    }
}
