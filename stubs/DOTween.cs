// Stand-in for DOTween (DG.Tweening): DOFade tweens a CanvasGroup's alpha over the player loop's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public static class DOTweenModuleUI
    {
        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tween(target, endValue, duration);
        }
    }

    public class Tween
    {
        private static readonly List<Tween> Playing = new List<Tween>();
        private readonly CanvasGroup _target;
        private readonly float _endValue;
        private readonly float _duration;
        private float _startValue;
        private float _elapsed;
        private bool _started;
        private TweenCallback _onStart;
        private TweenCallback _onComplete;

        internal Tween(CanvasGroup target, float endValue, float duration)
        {
            _target = target;
            _endValue = endValue;
            _duration = duration;
            Playing.Add(this);
        }

        public Tween OnStart(TweenCallback action)
        {
            _onStart = action;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            _onComplete = action;
            return this;
        }

        internal static void UpdateAll(float deltaTime)
        {
            foreach (Tween tween in Playing.ToArray())
            {
                tween.Update(deltaTime);
            }
        }

        private void Update(float deltaTime)
        {
            if (_target.Destroyed)
            {
                Playing.Remove(this);
                return;
            }

            if (!_started)
            {
                _started = true;
                _startValue = _target.alpha;
                _onStart?.Invoke();
            }

            _elapsed += deltaTime;
            float progress = Math.Min(_elapsed / _duration, 1f);
            // Progress here is linear, whereas DOTween's default ease is OutQuad.
            _target.alpha = _startValue + (_endValue - _startValue) * progress;
            if (progress >= 1f)
            {
                Playing.Remove(this);
                _onComplete?.Invoke();
            }
        }
    }
}
