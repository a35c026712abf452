/*
 * Level data authored in the editor and exposed through read-only accessors; its localized strings
 * resolve in the current locale whenever they are read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

namespace ScriptableObjects
{
    [CreateAssetMenu(fileName = "Level", menuName = "ScriptableObjects/Level")]
    public class LevelScriptableObject : ScriptableObject
    {
        /// <summary>
        /// With IsLevelClearedKey appended, this forms the level's cleared-flag key in PlayerPrefs.
        /// </summary>
        [SerializeField] private string _id;
        /// <summary>
        /// How many matches clear the level; it is set separately from the number of pair labels.
        /// </summary>
        [SerializeField] private int _pairNumber;

        // 0 < X < infinity, the greater the first to be shown
        [Tooltip("0 < X < infinity, the greater the first to be shown")]
        [SerializeField] private int _importance;

        [SerializeField] private LocalizedString _levelName;

        [SerializeField] private LocalizedString _congratulationMessage;
        /// <summary>
        /// Each label becomes two cards, and its table entry key stores whether that pair is
        /// unlocked.
        /// </summary>
        [SerializeField] private LocalizedString[] _pairLabels;
        [SerializeField] private LevelType _type;

        public string LevelName => _levelName.GetLocalizedString();
        public string ID => _id;
        public int PairNumber => _pairNumber;
        public int Importance => _importance;
        public IEnumerable<LocalizedString> PairLabels => _pairLabels;
        public string CongratulationMessage => _congratulationMessage.GetLocalizedString();
        public LevelType Type => _type;
    }
}
