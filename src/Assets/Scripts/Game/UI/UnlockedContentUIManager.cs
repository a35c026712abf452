/*
 * Builds a read-only gallery of unlocked card pairs every time the panel is shown. For each level
 * in GameManager, it keeps the pair labels whose progress flag is set. It places those pairs under
 * a heading for the level, and that heading sits under a heading for the level's type. The three
 * lists cache every display created so far. Later showings reuse and re-localize existing objects
 * and only instantiate what is new.
 */
using System;
using System.Collections.Generic;
using Memory.UnlockedContentDisplay;
using ScriptableObjects;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

namespace Memory
{
    public sealed class UnlockedContentUIManager : GameUIManager
    {
        /// <summary>
        /// Its content transform is the parent for the level type headings.
        /// </summary>
        [SerializeField] 
        private ScrollRect _scrollRect;
        
        [Space]
        [Header("Prefabs")]
        [SerializeField] 
        private GameObject _levelTypeDisplayPrefab;
        [SerializeField] 
        private GameObject _levelDisplayPrefab;
        [SerializeField] 
        private GameObject _cardPrefab;
        
        /// <summary>
        /// These caches of instantiated displays are searched on each showing so that no object is
        /// created twice.
        /// </summary>
        private List<LevelTypeDisplay> _levelTypeDisplays = new List<LevelTypeDisplay>();
        private List<LevelDisplay> _levelDisplays = new List<LevelDisplay>();
        private List<Card> _cards = new List<Card>();
        
        protected override void Awake()
        {
            base.Awake();
        }
        
        public override void Show(bool show)
        {
            base.Show(show);
            
            if (show)
            {
                // Content is refreshed only when the panel is shown, not when it is hidden.
                DisplayUnlockedContent();
            }
        }
        
        private void DisplayUnlockedContent()
        {
            var levels = GameManager.Instance.Levels;

            foreach (LevelScriptableObject level in levels)
            {
                var unlockedPairs = new List<LocalizedString>();
                
                foreach (LocalizedString pairLabel in level.PairLabels)
                {
                    if (ProgressHelper.GetBool(pairLabel.TableEntryReference.Key))
                    {
                        unlockedPairs.Add(pairLabel);
                    }
                }
                
                // A level with no unlocked pair gets no display at all, not even its type heading,
                // because GetLevel is what creates the heading.
                if (unlockedPairs.Count > 0)
                {
                    LevelDisplay levelDisplay = GetLevel(level);
                    
                    foreach (LocalizedString pair in unlockedPairs)
                    {
                        AddCardToLevel(pair, levelDisplay);
                    }
                }
            }
        }
        
        private LevelTypeDisplay GetLevelType(LevelType levelType)
        {
            // Headings are matched by type, so all levels of one type share a single heading. A
            // found heading only has its text refreshed so it follows the current locale.
            LevelTypeDisplay levelTypeDisplay = _levelTypeDisplays.Find(x => x.Type.Equals(levelType));

            if (levelTypeDisplay != null)
            {
                levelTypeDisplay.UpdateLocalization();
                return levelTypeDisplay;
            }
            
            // Passing false places the heading relative to its new parent instead of keeping the
            // prefab's world position.
            levelTypeDisplay = Instantiate(_levelTypeDisplayPrefab, _scrollRect.content, false).GetComponent<LevelTypeDisplay>();
            
            levelTypeDisplay.SetType(levelType);
            
            _levelTypeDisplays.Add(levelTypeDisplay);

            return levelTypeDisplay;
        }
        
        private LevelDisplay GetLevel(LevelScriptableObject levelScriptableObject)
        {
            // The type heading is resolved first, so it exists and is re-localized even when the
            // level display is already cached.
            LevelTypeDisplay levelTypeDisplay = GetLevelType(levelScriptableObject.Type); 
            
            // Levels are matched by ID, not by object reference.
            LevelDisplay levelDisplay = _levelDisplays.Find(x => x.Level.ID.Equals(levelScriptableObject.ID));
            
            if (levelDisplay != null)
            {
                levelDisplay.UpdateLocalization();
                return levelDisplay;
            }
            
            levelDisplay = Instantiate(_levelDisplayPrefab, levelTypeDisplay.Container, false).GetComponent<LevelDisplay>();
            
            levelDisplay.SetScriptableObject(levelScriptableObject);
            
            _levelDisplays.Add(levelDisplay);

            return levelDisplay;
        }
        
        private void AddCardToLevel(LocalizedString localizedString, BaseDisplay level)
        {
            // Cards are matched by table entry key across all levels. A pair key shared by two
            // levels yields one card, placed under whichever level reached it first.
            Card card = _cards.Find(x => x.Data.Key.Equals(localizedString.TableEntryReference.Key));

            if (card != null)
            {
                card.UpdateLocalization();
                return;
            }
            
            card = Instantiate(_cardPrefab, level.Container, false).GetComponent<Card>();

            // Every unlocked card uses the first pair colour.
            var cardData = new DataCard(localizedString, Constants.PairColors[0]);

            card.Data = cardData;
            // Cards here cannot be clicked and show their label text.
            card.IsInteractive = false;
            card.ShowText(true);
            
            _cards.Add(card);
        }
    }
}
