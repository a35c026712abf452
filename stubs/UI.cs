// Stand-in for Unity UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): the buttons,
// images and scroll view the scripts use, their events, and the pointer handler interfaces.
using System;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private Action _calls;

        public void AddListener(Action call)
        {
            _calls += call;
        }

        public void RemoveListener(Action call)
        {
            _calls -= call;
        }

        public void Invoke()
        {
            _calls?.Invoke();
        }
    }

    public class UnityEvent<T0>
    {
        private Action<T0> _calls;

        public void AddListener(Action<T0> call)
        {
            _calls += call;
        }

        public void RemoveListener(Action<T0> call)
        {
            _calls -= call;
        }

        public void Invoke(T0 arg0)
        {
            _calls?.Invoke(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component, IPointerClickHandler
    {
        public bool interactable = true;

        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && Player.Groups(gameObject).All(group => group.interactable))
            {
                onClick.Invoke();
            }
        }
    }

    public class Image : Component
    {
        public Color color = new Color(1f, 1f, 1f);
    }

    public class ScrollRect : Component
    {
        public RectTransform content;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }
}
