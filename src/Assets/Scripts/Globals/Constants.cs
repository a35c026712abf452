/*
 * Shared constants: localization table names and keys, suffixes appended to IDs to build storage
 * or localization keys, value ranges for pairs and importance, and the color given to each pair.
 */
using UnityEngine;

namespace Memory
{
    public static class Constants
    {
        public const string LevelsSharedTableDataPath =
            "Assets/Localization/Localization/Tables/Levels/Levels Shared Data.asset";

        public const string LevelsTable = "Levels";
        public const string LevelsKey = "levels";
        public const string TableReference = "m_TableReference.m_TableCollectionName";
        public const string TableEntryReference = "m_TableEntryReference.m_Key";
        /// <summary>
        /// Appended to a level ID to form the PlayerPrefs key that records whether that level was
        /// cleared.
        /// </summary>
        public const string IsLevelClearedKey = "_IsLevelCleared";
        public const string IdExistingWarning = "Localization already have the following id: ";
        public const string CongratulationsIdComplement = "_CongratulationMessage";
        public const string PairsSlotIdComplement = "_Pair_";
        public const int MinimalPairs = 1;
        public const int MaximalPairs = 10;
        public const int MinimalImportance = 1;
        public const int MaximalImportance = 10;

        /// <summary>
        /// Indexed by pair position within a level, so a level may use at most as many pair labels
        /// as there are entries here. There are ten, which equals MaximalPairs.
        /// </summary>
        public static readonly Color[] PairColors =
        {
            new Color(0.1f,0.1f,0.1f), //black
            new Color(0.9f,0.5f,0.1f), // orange
            new Color(0.9f,0.5f,0.5f),// rose
            new Color(0.25f,0.5f,0.25f), // green
            new Color(0.5f,0.5f,0.5f), //grey
            new Color(0.75f,0.25f,0.25f),// red
            new Color(0.5f,0.5f,0.9f), // blue
            new Color(0.3f,0.5f,0.75f),// light blue
            new Color(0.3f, 0.5f, 0.1f), //dark green
            new Color(0.3f, 0.1f, 0.1f), // dark red
        };
    }
}
