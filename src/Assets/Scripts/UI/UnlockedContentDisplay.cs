/*
 * Headings for the unlocked-content view. Both kinds expose a Container for child objects and
 * refresh their text on UpdateLocalization. One takes its text from a level asset's name, the
 * other from a string table lookup keyed by the level type.
 */
using ScriptableObjects;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;

namespace Memory.UnlockedContentDisplay
{
    public abstract class BaseDisplay : MonoBehaviour
    {
        [SerializeField] 
        protected TMP_Text _text;

        [SerializeField] 
        protected Transform _container;

        public Transform Container => _container;
        public abstract void UpdateLocalization();
    }
    
    public sealed class LevelDisplay : BaseDisplay
    {
        public LevelScriptableObject Level { get; private set; }

        public void SetScriptableObject(LevelScriptableObject levelScriptableObject)
        {
            Level = levelScriptableObject;
            // The text is filled as soon as the level is assigned.
            UpdateLocalization();
        }
        
        public override void UpdateLocalization()
        {
            // SetScriptableObject must be called first, because Level is unset until then.
            _text.text = Level.LevelName;
        }
    }

    public sealed class LevelTypeDisplay : BaseDisplay
    {
        public LevelType Type { get; private set; }

        public void SetType(LevelType type)
        {
            Type = type;
            
            UpdateLocalization();
        }

        public override void UpdateLocalization()
        {
            // The enum name forms the key, so Hobby gives LevelType_Hobby, which is looked up in
            // the levels table for the current locale.
            string key = $"LevelType_{Type}";

            string levelTypeName = LocalizationSettings.StringDatabase.GetLocalizedString(Constants.LevelsTable, key);

            _text.text = levelTypeName;
        }
    }
}
