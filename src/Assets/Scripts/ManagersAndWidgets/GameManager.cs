/*
 * Runs the memory game. Once localization is ready it fills the locale menu, loads the level
 * assets, sorts them and selects the first. Play lays out two shuffled cards per pair label, and
 * clicks are judged two at a time: a match locks both cards and saves an unlock flag, and reaching
 * the pair count saves the cleared flag and shows the victory panel. It also swaps the four UI
 * panels on their button events and raises OnLevelSelected whenever the current level is set.
 */
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceLocations;
using UnityEngine.UI;
using AsyncOperationHandle = UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationHandle;

namespace Memory
{
    public class GameManager : Singleton<GameManager>
    {
        [SerializeField] private GameObject _cardPrefab;
        [SerializeField] private Transform _cardParent;

        /// <summary>
        /// Filled by the loading coroutine, then sorted by descending importance; the level indices
        /// below are positions in this list.
        /// </summary>
        public List<ScriptableObjects.LevelScriptableObject> Levels { get; } =
            new List<ScriptableObjects.LevelScriptableObject>();

        [Space]
        [Header("UI Managers")]
        [SerializeField]
        private MainMenuUIManager _mainMenuUIManager;

        [SerializeField] private GameUIManager _levelUIManager;
        [SerializeField] private UnlockedContentUIManager _unlockedContentUIManager;
        [SerializeField] private VictoryUIManager _victoryUIManager;
        private List<Card> _cards = new List<Card>();
        private List<DataCard> _cardsData = new List<DataCard>();
        /// <summary>
        /// The first card of the pair being judged, or null when no card is waiting for a partner.
        /// </summary>
        private Card _lastCardClicked;
        private int _currentLevelIndex;
        /// <summary>
        /// Counts down from the level's PairNumber on each match; the level is cleared at zero or
        /// below.
        /// </summary>
        private int _currentPairsLeft;
        public ScriptableObjects.LevelScriptableObject CurrentLevel { get; private set; }

        public delegate void LevelManagerEvent(ScriptableObjects.LevelScriptableObject level);

        public event LevelManagerEvent OnLevelSelected;

        private void Start()
        {
            StartCoroutine(LoadingCoroutine());
            ProgressHelper.CreatePlayerPrefs();
        }

        private void OnEnable()
        {
            _mainMenuUIManager.PlayButtonClicked += OnPlayButtonClicked;
            _mainMenuUIManager.UnlockedContentButtonClicked += ShowUnlockedContent;
            _victoryUIManager.PlayNextButtonClicked += OnPlayNextLevelClicked;
            _victoryUIManager.MenuReturnButtonClicked += OnMenuReturnClicked;
            _levelUIManager.MenuReturnButtonClicked += OnMenuReturnClicked;
            _unlockedContentUIManager.MenuReturnButtonClicked += OnMenuReturnClicked;
        }

        private void OnDisable()
        {
            _mainMenuUIManager.PlayButtonClicked -= OnPlayButtonClicked;
            _mainMenuUIManager.UnlockedContentButtonClicked -= ShowUnlockedContent;
            _victoryUIManager.PlayNextButtonClicked -= OnPlayNextLevelClicked;
            _victoryUIManager.MenuReturnButtonClicked -= OnMenuReturnClicked;
            _levelUIManager.MenuReturnButtonClicked -= OnMenuReturnClicked;
            _unlockedContentUIManager.MenuReturnButtonClicked -= OnMenuReturnClicked;
        }

        private void OnPlayButtonClicked()
        {
            Play();
            _mainMenuUIManager.Show(false);
            _victoryUIManager.Show(false);
            _levelUIManager.Show(true);
            _unlockedContentUIManager.Show(false);
        }

        private void OnMenuReturnClicked()
        {
            // Dropping a waiting card keeps a half-judged pair from carrying into the next game.
            _lastCardClicked = null;
            _levelUIManager.Show(false);
            _unlockedContentUIManager.Show(false);
            _victoryUIManager.Show(false);
            _mainMenuUIManager.Show(true);
            // An offset of 0 reselects the current level, which raises OnLevelSelected so
            // listeners refresh.
            SelectLevel(0);
        }

        private void Play()
        {
            // Unsubscribing before destroying means old cards can no longer reach OnCardClicked.
            for (int i = _cards.Count - 1; i >= 0; i--)
            {
                _cards[i].Click -= OnCardClicked;
                Destroy(_cards[i].gameObject);
            }

            _cards.Clear();
            _cardsData.Clear();
            int colorIndex = 0;
            foreach (var pairLabel in CurrentLevel.PairLabels)
            {
                // Each label yields two cards with the same color; with 3 labels the board has 6
                // cards in 3 colors.
                for (int j = 0; j < 2; j++)
                {
                    var color = Constants.PairColors[colorIndex];
                    var cardData = new DataCard(pairLabel, color);
                    _cardsData.Add(cardData);
                }

                colorIndex++;
            }

            Shuffle(_cardsData);
            foreach (var data in _cardsData)
            {
                var card = Instantiate(_cardPrefab, _cardParent, false).GetComponent<Card>();
                card.Data = data;
                card.Click += OnCardClicked;
                _cards.Add(card);
            }

            // The number of pairs to find comes from PairNumber, not from the number of labels.
            _currentPairsLeft = CurrentLevel.PairNumber;
        }

        /// <summary>
        /// Fisher–Yates shuffle: each position i takes an element chosen from i to the end, since
        /// Random.Range excludes its integer maximum. Lists of 0 or 1 items stay as they are.
        /// </summary>
        private static void Shuffle(IList<DataCard> ts)
        {
            var count = ts.Count;
            var last = count - 1;
            for (var i = 0; i < last; ++i)
            {
                var r = Random.Range(i, count);
                if (r != i)
                {
                    (ts[i], ts[r]) = (ts[r], ts[i]);
                }
            }
        }

        /// <summary>
        /// Called only after a card's fade-in completes, and never for cards made non-interactive.
        /// </summary>
        private void OnCardClicked(Card card)
        {
            if (_lastCardClicked == null)
            {
                _lastCardClicked = card;
                return;
            }

            // A second click on the waiting card leaves it waiting.
            if (_lastCardClicked == card)
            {
                return;
            }

            // Cards match when their labels read the same in the current locale.
            if (_lastCardClicked.Data.Label.Equals(card.Data.Label))
            {
                _currentPairsLeft--;

                _lastCardClicked.IsInteractive = false;
                card.IsInteractive = false;
                // The pair label's entry key is the PlayerPrefs key for that unlocked pair.
                ProgressHelper.SaveBool(card.Data.Key, true);

                if (_currentPairsLeft <= 0)
                {
                    LevelCleared();
                }
            }
            else
            {
                // A mismatch fades both cards back out and keeps them interactive for later tries.
                _lastCardClicked.ShowText(false);
                card.ShowText(false);
            }

            _lastCardClicked = null;
        }

        private void LevelCleared()
        {
            _lastCardClicked = null;
            _levelUIManager.Show(false);
            _victoryUIManager.Show(true);
            ProgressHelper.SaveBool(CurrentLevel.ID + Constants.IsLevelClearedKey, true);
            // Peeks at the following level, wrapping to the first, without changing the current
            // one, so the victory text can name it.
            var nextLevel = GetNextLevel(1, false);
            _victoryUIManager.UpdateText(CurrentLevel.CongratulationMessage, nextLevel.LevelName);
        }

        private void OnPlayNextLevelClicked()
        {
            SelectLevel(1);
            OnPlayButtonClicked();
        }

        private IEnumerator LoadingCoroutine()
        {
            var initializeOperation = LocalizationSettings.InitializationOperation;
            yield return initializeOperation;
            _mainMenuUIManager.LocalesDropdown.FillLocales();

            var loadOperation =
                Addressables.LoadAssetsAsync<ScriptableObjects.LevelScriptableObject>(Constants.LevelsKey,
                    level => { Levels.Add(level); });
            yield return loadOperation;
            SetupLevels();
        }

        public void SelectLevel(int levelIndex)
        {
            var nextLevel = GetNextLevel(levelIndex, true);
            CurrentLevel = nextLevel;
            OnLevelSelected?.Invoke(CurrentLevel);
        }

        /// <summary>
        /// Returns the level at an offset from the current index, wrapping to the opposite end
        /// rather than by modulo. With 4 levels, index 0 and offset -1 give 3, and index 3 and
        /// offset 1 give 0. updateCurrent decides whether the index moves.
        /// </summary>
        private ScriptableObjects.LevelScriptableObject GetNextLevel(int indexFromCurrentLevel, bool updateCurrent)
        {
            var nextLevelIndex = _currentLevelIndex;

            if (nextLevelIndex + indexFromCurrentLevel < 0)
            {
                nextLevelIndex = Levels.Count - 1;
            }
            else if (nextLevelIndex + indexFromCurrentLevel >= Levels.Count)
            {
                nextLevelIndex = 0;
            }
            else
            {
                nextLevelIndex += indexFromCurrentLevel;
            }

            if (updateCurrent)
            {
                _currentLevelIndex = nextLevelIndex;
            }

            return Levels[nextLevelIndex];
        }

        private void SetupLevels()
        {
            // Sorts by descending importance, so 1, 5, 3 becomes 5, 3, 1. SelectLevel(0) keeps the
            // current index, which starts at 0, so the most important level is selected first.
            Levels.Sort((a, b) => b.Importance.CompareTo(a.Importance));
            SelectLevel(0);
        }

        private void ShowUnlockedContent()
        {
            _mainMenuUIManager.Show(false);
            _victoryUIManager.Show(false);
            _levelUIManager.Show(false);
            _unlockedContentUIManager.Show(true);
        }
    }
}
