// Stand-in for the Unity player's host side: the player loop (Start, FixedUpdate, Update, coroutines,
// tweens), pointer input through the event system, and setting serialized fields as a scene file does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Player
    {
        private static readonly List<(MonoBehaviour Owner, Stack<IEnumerator> Routine)> Coroutines = new List<(MonoBehaviour, Stack<IEnumerator>)>();

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (MonoBehaviour behaviour in MonoBehaviour.All.ToArray().Where(behaviour => behaviour.Enabled && !behaviour.Started))
            {
                behaviour.Started = true;
                behaviour.Send("Start");
            }

            foreach (string message in new[] { "FixedUpdate", "Update" })
            {
                // FixedUpdate runs once each frame here, whereas Unity runs it on its fixed
                // timestep, zero or more times per frame.
                foreach (MonoBehaviour behaviour in MonoBehaviour.All.ToArray().Where(behaviour => behaviour.Enabled))
                {
                    behaviour.Send(message);
                }
            }

            foreach ((MonoBehaviour Owner, Stack<IEnumerator> Routine) coroutine in Coroutines.ToArray())
            {
                if (coroutine.Owner.Destroyed || !Step(coroutine.Routine))
                {
                    Coroutines.Remove(coroutine);
                }
            }

            Tween.UpdateAll(deltaTime);
        }

        public static void Click(GameObject target)
        {
            Send<IPointerClickHandler>(target, handler => handler.OnPointerClick(new PointerEventData()));
        }

        public static void Enter(GameObject target)
        {
            Send<IPointerEnterHandler>(target, handler => handler.OnPointerEnter(new PointerEventData()));
        }

        public static void Exit(GameObject target)
        {
            Send<IPointerExitHandler>(target, handler => handler.OnPointerExit(new PointerEventData()));
        }

        // Sets serialized fields by name, as loading a scene does: name, value, name, value...
        public static void Set(Object target, params object[] namesAndValues)
        {
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                Field(target.GetType(), (string)namesAndValues[i]).SetValue(target, namesAndValues[i + 1]);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var stack = new Stack<IEnumerator>();
            stack.Push(routine);
            if (Step(stack))
            {
                Coroutines.Add((owner, stack));
            }
        }

        // The CanvasGroups on the object and above it.
        internal static IEnumerable<CanvasGroup> Groups(GameObject target)
        {
            for (Transform transform = target.transform; transform != null; transform = transform.parent)
            {
                foreach (CanvasGroup group in transform.gameObject.Components.OfType<CanvasGroup>())
                {
                    yield return group;
                }
            }
        }

        internal static FieldInfo Field(Type type, string name)
        {
            return SerializedFields(type).FirstOrDefault(field => field.Name == name);
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    {
                        yield return field;
                    }
                }
            }
        }

        // Runs a coroutine to its next yield that waits a frame; a yielded IEnumerator is run first.
        private static bool Step(Stack<IEnumerator> routine)
        {
            while (routine.Count > 0)
            {
                IEnumerator top = routine.Peek();
                if (!top.MoveNext())
                {
                    routine.Pop();
                }
                else if (top.Current is IEnumerator inner)
                {
                    routine.Push(inner);
                }
                else
                {
                    // Any yielded value other than an IEnumerator resumes the coroutine on the
                    // next frame; Unity waits longer for some, such as WaitForSeconds.
                    return true;
                }
            }

            return false;
        }

        private static void Send<T>(GameObject target, Action<T> call)
        {
            if (target.activeInHierarchy && Groups(target).All(group => group.blocksRaycasts))
            {
                // Only handlers on the target itself get the event, whereas Unity's input module
                // searches up the parents for the nearest click handler.
                foreach (T handler in target.Components.OfType<T>().ToArray())
                {
                    call(handler);
                }
            }
        }
    }
}
