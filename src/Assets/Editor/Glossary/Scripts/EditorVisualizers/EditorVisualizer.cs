/*
 * Base for marker components that remove themselves on Awake; Destroy(this) removes only the
 * component and leaves its GameObject in place.
 */
using UnityEngine;

namespace EditorVisualizers
{
    public abstract class EditorVisualizer : MonoBehaviour
    {
        protected virtual void Awake()
        {
            Destroy(this);
        }
    }
}
