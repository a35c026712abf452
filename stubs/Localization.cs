// Stand-in for Unity Localization: string tables are JSON files named <Table>_<locale code>.json under
// Assets/Localization/Localization/Tables/<Table>/; their locale codes make the available locales.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.Localization
{
    [Serializable]
    public struct TableReference
    {
        public string m_TableCollectionName;
    }

    [Serializable]
    public struct TableEntryReference
    {
        public string m_Key;

        public string Key => m_Key;
    }

    [Serializable]
    public class LocalizedString
    {
        [SerializeField] private TableReference m_TableReference;
        [SerializeField] private TableEntryReference m_TableEntryReference;

        public TableEntryReference TableEntryReference => m_TableEntryReference;

        public string GetLocalizedString()
        {
            return LocalizationSettings.StringDatabase.GetLocalizedString(m_TableReference.m_TableCollectionName, m_TableEntryReference.m_Key);
        }
    }

    public class Locale : ScriptableObject
    {
        internal string Code;
        internal readonly Dictionary<string, Dictionary<string, string>> Tables = new Dictionary<string, Dictionary<string, string>>();
    }
}

namespace UnityEngine.Localization.Settings
{
    public static class LocalizationSettings
    {
        private const string ProjectLocaleCode = "en";
        private static Locale _selectedLocale;

        public static AsyncOperationHandle InitializationOperation => new AsyncOperationHandle();
        public static LocalesProvider AvailableLocales { get; } = new LocalesProvider();
        public static LocalizedStringDatabase StringDatabase { get; } = new LocalizedStringDatabase();

        public static Locale SelectedLocale
        {
            // With nothing set, this picks the locale coded en, or null if no table has that code,
            // instead of using Unity Localization's startup selectors such as the system language.
            // Setting it raises no SelectedLocaleChanged event.
            get => _selectedLocale ??= AvailableLocales.Locales.Find(locale => locale.Code == ProjectLocaleCode);
            set => _selectedLocale = value;
        }
    }

    public class LocalesProvider
    {
        public LocalesProvider()
        {
            string tables = Path.Combine(AppContext.BaseDirectory, "Assets", "Localization", "Localization", "Tables");
            foreach (string file in Directory.GetFiles(tables, "*_*.json", SearchOption.AllDirectories).Order())
            {
                string[] parts = Path.GetFileNameWithoutExtension(file).Split('_');
                Locale locale = Locales.Find(found => found.Code == parts[1]);
                if (locale == null)
                {
                    locale = new Locale { Code = parts[1], name = $"{CultureInfo.GetCultureInfo(parts[1]).EnglishName} ({parts[1]})" };
                    Locales.Add(locale);
                }

                locale.Tables[parts[0]] = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file));
            }
        }

        public List<Locale> Locales { get; } = new List<Locale>();
    }

    public class LocalizedStringDatabase
    {
        public string GetLocalizedString(string tableReference, string tableEntryReference)
        {
            return LocalizationSettings.SelectedLocale.Tables.GetValueOrDefault(tableReference)?.GetValueOrDefault(tableEntryReference) ??
                   $"No translation found for '{tableEntryReference}' in {tableReference}";
        }
    }
}
