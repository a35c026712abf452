/*
 * Categories that group levels, each shown with its own localized heading.
 */
namespace ScriptableObjects
{
    public enum LevelType
    {
        Jobs,
        Study,
        Projects,
        Hobby,
        Favorites
    }
}
