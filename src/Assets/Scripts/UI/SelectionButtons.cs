/*
 * Three-button selector that forwards main, next and previous clicks as events to its subscribers.
 * It shows a level's name on the main button and disables that button once the level is cleared.
 */
using ScriptableObjects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Memory
{
    public class SelectionButtons : MonoBehaviour
    {
        [SerializeField] 
        private Button _mainButton;
        
        [SerializeField] 
        private Button _nextButton;
        
        [SerializeField] 
        private Button _previousButton;
        
        private TMP_Text MainButtonText { get; set; }
        
        public delegate void ButtonClickedEvent();
        public event ButtonClickedEvent MainButtonClicked;
        public event ButtonClickedEvent NextButtonClicked;
        public event ButtonClickedEvent PreviousButtonClicked;

        private void Awake()
        {
            // The label is cached in Awake, before OnEnable and Start, because UpdateMainButton
            // writes to it.
            MainButtonText = _mainButton.GetComponentInChildren<TMP_Text>();
        }

        private void OnEnable()
        {
            // Subscribing here and unsubscribing in OnDisable keeps exactly one listener per
            // button across enable cycles.
            _mainButton.onClick.AddListener(MainButton);
            _nextButton.onClick.AddListener(Next);
            _previousButton.onClick.AddListener(Previous);
        }
        
        private void OnDisable()
        {
            _mainButton.onClick.RemoveListener(MainButton);
            _nextButton.onClick.RemoveListener(Next);
            _previousButton.onClick.RemoveListener(Previous);
        }

        private void MainButton()
        {
            MainButtonClicked?.Invoke();
        }
        
        private void Next()
        {
            NextButtonClicked?.Invoke();
        }
        
        private void Previous()
        {
            PreviousButtonClicked?.Invoke();
        }
        
        public void UpdateMainButton(LevelScriptableObject level)
        {
            MainButtonText.text = level.LevelName;
            
            // The progress key is the level ID with the cleared suffix appended, so each level has
            // its own flag. A cleared level leaves the main button visible but not clickable.
            bool isLevelCleared = ProgressHelper.GetBool(level.ID + Constants.IsLevelClearedKey);
            _mainButton.interactable = !isLevelCleared;
        }
    }
}
