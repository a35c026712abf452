/*
 * A memory card whose label starts invisible and fades in when clicked, raising Click for the game
 * logic only once the fade-in ends. Setting Data fills and tints the text. Clearing IsInteractive
 * makes clicks do nothing, while hovering still recolors the edge.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Memory
{
    public class Card : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private TMP_Text _text;
        [SerializeField] private Image _edgeImage;

        [SerializeField]
        private Color _highlightEdgesColor = Color.yellow;

        [SerializeField] private Color _normalEdgesColor = Color.clear;

        private const float FadeInDuration = 0.4f;
        private const float FadeOutDuration = 0.8f;
        private DataCard _data;
        
        /// <summary>
        /// Taken from the text object in Awake; fading this group shows or hides the label and
        /// toggles its raycast blocking.
        /// </summary>
        private CanvasGroup _textCanvasGroup;

        public DataCard Data
        {
            get => _data;
            // Refreshes text and tint together; the text comes from the label in the current
            // locale.
            set
            {
                _data = value;
                UpdateLocalization();
                UpdateTextColor(_data.Color);
            }
        }

        public bool IsInteractive { get; set; } = true;

        private void Awake()
        {
            _textCanvasGroup = _text.GetComponent<CanvasGroup>();
            _textCanvasGroup.Show(false);
            _edgeImage.color = _normalEdgesColor;
        }

        /// <summary>
        /// Fade-in takes 0.4 s and fade-out 0.8 s; optionalEvent runs once the fade completes.
        /// </summary>
        public void ShowText(bool show, Action optionalEvent = null)
        {
            _textCanvasGroup.Fade(show, optionalEvent, show ? FadeInDuration : FadeOutDuration);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!IsInteractive)
            {
                return;
            }

            // Click waits for the fade to finish, so the card is face up before the pair is
            // judged.
            ShowText(true,
                () => { Click?.Invoke(this); });
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            _edgeImage.color = _highlightEdgesColor;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            _edgeImage.color = _normalEdgesColor;
        }

        private void UpdateTextColor(Color color)
        {
            _text.color = color;
        }

        /// <summary>
        /// Re-reads the localized label for use after a locale change; the tint is left as it is.
        /// </summary>
        public void UpdateLocalization()
        {
            _text.text = _data.Label;
        }

        public delegate void ClickEvent(Card card);

        public event ClickEvent Click;
    }
}
