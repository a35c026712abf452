/*
 * Victory panel that relays clicks on its two buttons as PlayNextButtonClicked and
 * MenuReturnButtonClicked events. It lets the caller set the congratulation text and the
 * next-button label.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Memory
{
    public class VictoryUIManager : UIManager
    {
        [SerializeField] 
        private TMP_Text _victoryText;
        [SerializeField] 
        private Button _playNextButton;
        [SerializeField] 
        private Button _menuReturnButton;

        private TMP_Text _playNextButtonText;
        
        public event ButtonClickedEvent PlayNextButtonClicked;
        public event ButtonClickedEvent MenuReturnButtonClicked;
        
        private void Start()
        {
            // UpdateText writes to this cached label, so it must not be called before Start has
            // run.
            _playNextButtonText = _playNextButton.GetComponentInChildren<TMP_Text>();
            Show(false);
        }

        private void OnEnable()
        {
            // Listeners follow the enabled state, so a disabled panel forwards nothing and
            // re-enabling does not add duplicates.
            _playNextButton.onClick.AddListener(PlayNext);
            _menuReturnButton.onClick.AddListener(MenuReturn);
        }
        
        private void OnDisable()
        {
            _playNextButton.onClick.RemoveListener(PlayNext);
            _menuReturnButton.onClick.RemoveListener(MenuReturn);
        }

        private void PlayNext()
        {
            PlayNextButtonClicked?.Invoke();
        }
        
        private void MenuReturn()
        {
            MenuReturnButtonClicked?.Invoke();
        }

        public void UpdateText(string levelCongratulations, string nextLevel)
        {
            _victoryText.text = levelCongratulations;
            _playNextButtonText.text = nextLevel;
        }
    }
}
