/*
 * Thin wrappers over the localization settings' available locales, addressing them by list index
 * or by name and setting the selected locale.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

namespace Memory
{
    public static class LocalizationManager
    {
        public static int GetLocalesCount()
        {
            return LocalizationSettings.AvailableLocales.Locales.Count;
        }

        public static Locale GetLocale(int localeIndex)
        {
            return LocalizationSettings.AvailableLocales.Locales[localeIndex];
        }

        public static Locale GetLocale(string localeName)
        {
            // Returns null when no locale has exactly that name, as List.Find does.
            return LocalizationSettings.AvailableLocales.Locales.Find(x => x.name.Equals(localeName));
        }

        public static void SetLocale(int localeIndex)
        {
            // An index outside the locale list throws from the list indexer.
            SetLocale(GetLocale(localeIndex));
        }

        private static void SetLocale(Locale locale)
        {
            LocalizationSettings.SelectedLocale = locale;
        }
    }
}
