using System.Globalization;
using Assets.Scripts.Framework;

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
            var text = TranslateText(key, LanguageContext.Instance.Culture);
            if (args == null || args.Length == 0)
            {
                return text;
            }

            return string.Format(text, args);
        }

        /// <summary>
        /// Translation of the key in the given culture.
        /// </summary>
        public static string TranslateText(string key, CultureInfo culture)
        {
            return LanguageLoader.GetText(key, culture) ?? key;
        }
    }
}
