/*
 * An empty EditorVisualizer subclass, so it inherits the self-removal on Awake.
 */
namespace EditorVisualizers
{
    public sealed class EditorNote : EditorVisualizer
    {
    }
}
