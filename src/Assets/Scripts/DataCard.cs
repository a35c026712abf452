/*
 * Immutable pairing of a localized label with its display color. Label is resolved anew in the
 * current locale on every read, and Key is the table entry key.
 */
using UnityEngine;
using UnityEngine.Localization;

namespace Memory
{
    public sealed class DataCard
    {
        private readonly LocalizedString _localizedString;
        public string Label => _localizedString.GetLocalizedString();
        public Color Color { get; }
        public string Key => _localizedString.TableEntryReference.Key;

        public DataCard(LocalizedString localizedString, Color color)
        {
            _localizedString = localizedString;
            Color = color;
        }
    }
}
