/*
 * Animates a background image by blending endlessly around a ring of eight blue tones, each blend
 * running from one tone to the next.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Memory
{
    public class BackgroundManager : MonoBehaviour
    {
        [SerializeField] private Image _backgroundImage;
        [SerializeField] private float _speed = 0.5f;
        private readonly Color[] _backgroundColors =
        {
            new Color(0f,0.3f,0.8f),
            new Color(0f,0.4f,0.6f),
            new Color(0f,0.5f,0.9f),
            new Color(0f,0.15f,0.3f),
            new Color(0f,0.5f,0.5f),
            new Color(0f,0.45f,0.7f),
            new Color(0f,0.2f,0.4f),
            new Color(0f,0.45f,0.55f),
        };
        private float _lerp;
        private int _currentColorIndex;

        private void Awake()
        {
            
        }

        private void FixedUpdate()
        {
            // Time.deltaTime inside FixedUpdate is the fixed timestep, so with _speed at 0.5 each
            // blend lasts 2 seconds.
            _lerp += Time.deltaTime * _speed;
            if (_lerp >= 1f)
            {
                // Resetting to 0 while advancing the index keeps the color continuous, because the
                // old target becomes the new start.
                _lerp = 0f;
                _currentColorIndex++;
                if (_currentColorIndex > _backgroundColors.Length - 1)
                {
                    _currentColorIndex = 0;
                }
            }
            
            _backgroundImage.color = GetBackgroundColor();
        }

        private Color GetBackgroundColor()
        {
            var colorA = _backgroundColors[_currentColorIndex];
            // The last tone blends back into the first, closing the ring.
            var colorB = _currentColorIndex >= _backgroundColors.Length - 1
                ? _backgroundColors[0]
                : _backgroundColors[_currentColorIndex + 1];

            return Color.Lerp(colorA, colorB, _lerp);
        }
    }
}
