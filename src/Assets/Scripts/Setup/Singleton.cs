/*
 * Gives a MonoBehaviour type T a static Instance that is found lazily in the scene and cached
 * until the component is destroyed.
 */
using System;
using UnityEngine;

namespace Memory
{
    /// <summary>
    /// Generic Singleton wrapper
    /// </summary>
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }

                try
                {
                    // The scene is searched only on first access or after the cache was cleared.
                    // If no object is found, null is returned and the next access searches again.
                    _instance = FindObjectOfType<T>();
                }
                catch (Exception exception)
                {
                    Debug.LogWarning($"No reference for {typeof(T)}. {exception}");
                    throw;
                }

                return _instance;
            }
        }

        private void OnDestroy()
        {
            // Clearing the cache lets a later access find a fresh instance.
            _instance = null;
        }
    }
}
