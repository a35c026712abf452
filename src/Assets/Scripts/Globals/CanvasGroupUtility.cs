/*
 * Extension methods that show or hide a CanvasGroup, either instantly or by a DOTween alpha fade,
 * keeping interactability and raycast blocking in step with visibility.
 */
using UnityEngine;
using JetBrains.Annotations;
using DG.Tweening;
using System;

namespace Memory
{
    public static class CanvasGroupUtility
    {
        public static void Show(this CanvasGroup group, bool show)
        {
            if (show)
            {
                group.alpha = 1f;
                group.interactable = true;
                group.blocksRaycasts = true;
            }
            else
            {
                group.alpha = 0f;
                group.interactable = false;
                group.blocksRaycasts = false;
            }
        }

        public static void Fade(this CanvasGroup group, bool show, [CanBeNull] Action optionalEvent, float duration = 0.4f)
        {
            // A group fading out stops taking input as soon as the tween starts, while a group
            // fading in takes input only once fully visible; optionalEvent runs after either
            // direction completes.
            group.DOFade(show ? 1f : 0f, duration)
                .OnStart(() =>
                {
                    if (show) return;
                    group.interactable = false;
                    group.blocksRaycasts = false;
                })
                .OnComplete(() =>
                {
                    if (show)
                    {
                        group.interactable = true;
                        group.blocksRaycasts = true;
                    }

                    optionalEvent?.Invoke();
                });
        }
    }
}
