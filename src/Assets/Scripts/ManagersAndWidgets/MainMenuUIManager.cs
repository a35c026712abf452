/*
 * Main menu panel. It turns its level selector's previous and next buttons into SelectLevel(-1)
 * and SelectLevel(1) on the GameManager, and relabels the selector's main button whenever a level
 * is selected. It raises PlayButtonClicked and UnlockedContentButtonClicked for GameManager to act
 * on. It also quits the application and exposes the locales dropdown so GameManager can fill it
 * once localization has initialized.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Memory
{
    public class MainMenuUIManager : UIManager
    {
        [SerializeField] private SelectionButtons _levelSelection;
        [Space]
        [SerializeField] private Button _quitButton;
        [Space]
        [SerializeField] private LocalesDropdown _localesDropdown;
        [Space]
        [SerializeField] private Button _unlockedContentButton;

        public event ButtonClickedEvent PlayButtonClicked;
        public event ButtonClickedEvent UnlockedContentButtonClicked;

        private GameManager _gameManager;

        public LocalesDropdown LocalesDropdown => _localesDropdown;

        protected override void Awake()
        {
            base.Awake();
            // Cached in Awake because OnEnable, which Unity calls after Awake, subscribes to it.
            _gameManager = GameManager.Instance;
        }

        private void OnEnable()
        {
            _levelSelection.MainButtonClicked += Play;
            _levelSelection.PreviousButtonClicked += PreviousLevel;
            _levelSelection.NextButtonClicked += NextLevel;
            _quitButton.onClick.AddListener(Quit);
            // Keeps the main button naming the current level, including the reselection that
            // happens on returning to the menu.
            _gameManager.OnLevelSelected += UpdatePlayButtonLabel;
            _unlockedContentButton.onClick.AddListener(AccessToUnlockedContent);
        }

        private void OnDisable()
        {
            _levelSelection.MainButtonClicked -= Play;
            _levelSelection.PreviousButtonClicked -= PreviousLevel;
            _levelSelection.NextButtonClicked -= NextLevel;
            _quitButton.onClick.RemoveListener(Quit);
            _gameManager.OnLevelSelected -= UpdatePlayButtonLabel;
            _unlockedContentButton.onClick.RemoveListener(AccessToUnlockedContent);
        }

        private void Play()
        {
            PlayButtonClicked?.Invoke();
        }

        private void UpdatePlayButtonLabel(ScriptableObjects.LevelScriptableObject level)
        {
            _levelSelection.UpdateMainButton(level);
        }

        private void NextLevel()
        {
            // Selection wraps around, so stepping past the last level reaches the first.
            _gameManager.SelectLevel(1);
        }

        private void PreviousLevel()
        {
            _gameManager.SelectLevel(-1);
        }

        private void AccessToUnlockedContent()
        {
            UnlockedContentButtonClicked?.Invoke();
        }

        private void Quit()
        {
            // Has no effect when running inside the editor.
            Application.Quit();
        }
    }
}
