using System;
using System.Globalization;

namespace Assets.Scripts.Components
{
    /// <summary>
    /// Translates the localisation keys into the current language; "key".TranslateText() is the
    /// same as LocalizationComponent.TranslateText("key").
    /// </summary>
    public static class LocalizationComponent
    {
        /// <summary>
        /// Translation of the key in the current culture, formatted with args. A key with no
        /// translation gives the key.
        /// </summary>
        public static string TranslateText(this string key, params object[] args)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Translation of the key in the given culture.
        /// </summary>
        public static string TranslateText(string key, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
