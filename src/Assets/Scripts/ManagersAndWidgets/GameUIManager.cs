/*
 * In-game panel that hides itself at Start and relays its return button's clicks as
 * MenuReturnButtonClicked, listening only while enabled. GameManager shows it when play begins and
 * hides it on returning to the menu or on victory.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Memory
{
    public class GameUIManager : UIManager
    {
        [SerializeField] private Button _menuReturnButton;

        public event ButtonClickedEvent MenuReturnButtonClicked;

        private void Start()
        {
            Show(false);
        }

        protected virtual void OnEnable()
        {
            _menuReturnButton.onClick.AddListener(MenuReturn);
        }

        private void OnDisable()
        {
            _menuReturnButton.onClick.RemoveListener(MenuReturn);
        }

        private void MenuReturn()
        {
            MenuReturnButtonClicked?.Invoke();
        }
    }
}
