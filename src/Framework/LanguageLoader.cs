using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Assets.Scripts.Framework
{
    /// <summary>
    /// Loads the translations and switches the interface language.
    /// </summary>
    public static class LanguageLoader
    {
        /// <summary>
        /// Resources folder of the language files: one TextAsset per culture name (Languages/fr-FR),
        /// a "key=text" line per translation.
        /// </summary>
        private const string LanguageFolder = "Languages/";

        /// <summary>
        /// The translations by culture name, then by key.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> Translations = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Loads the translation resources, once at start.
        /// </summary>
        public static void LoadRessource()
        {
            Translations.Clear();
            foreach (var culture in LanguageDictionary.GetQuickAccessOrderLanguages())
            {
                var asset = Resources.Load<TextAsset>(LanguageFolder + culture.Name);
                if (asset == null)
                {
                    continue;
                }

                var texts = new Dictionary<string, string>();
                foreach (var line in asset.text.Split('\n'))
                {
                    var separator = line.IndexOf('=');
                    if (separator <= 0)
                    {
                        continue;
                    }

                    texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).TrimEnd('\r').Replace("\\n", "\n");
                }

                Translations[culture.Name] = texts;
            }
        }

        /// <summary>
        /// The text of the key in the culture; null when it has none.
        /// </summary>
        public static string GetText(string key, CultureInfo culture)
        {
            Dictionary<string, string> texts;
            string text;
            if (key == null || culture == null || !Translations.TryGetValue(culture.Name, out texts) || !texts.TryGetValue(key, out text))
            {
                return null;
            }

            return text;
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
