/*
 * Base for the screen managers: Awake caches the CanvasGroup on the same object, and Show passes
 * its flag to that group.
 */
using UnityEngine;

namespace Memory
{
    public class UIManager : MonoBehaviour
    {
        private CanvasGroup _canvasGroup;

        public delegate void ButtonClickedEvent();

        protected virtual void Awake()
        {
            _canvasGroup = GetComponent<CanvasGroup>();
        }

        public virtual void Show(bool show)
        {
            _canvasGroup.Show(show);
        }
    }
}
