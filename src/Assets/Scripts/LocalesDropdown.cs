/*
 * A dropdown that lists the available locales by name and switches the selected locale when the
 * user picks one. The option order follows the locale list, so an option's index is also the index
 * passed to LocalizationManager.SetLocale.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using TMPro;

namespace Memory
{
    [RequireComponent(typeof(TMP_Dropdown))]
    public class LocalesDropdown : MonoBehaviour
    {
        private TMP_Dropdown _localesDropdown;

        private void Awake()
        {
            _localesDropdown = GetComponent<TMP_Dropdown>();
        }

        private void OnEnable()
        {
            // Listening only while enabled keeps a disabled dropdown from changing the locale.
            _localesDropdown.onValueChanged.AddListener(OnLocaleSelected);
        }

        private void OnDisable()
        {
            _localesDropdown.onValueChanged.RemoveListener(OnLocaleSelected);
        }

        public void FillLocales()
        {
            List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();
            // Stays 0 if the selected locale is not in the list, so the first option is shown.
            int selectedIndex = 0;
            int localesCount = LocalizationManager.GetLocalesCount();
            for (int i = 0; i < localesCount; i++)
            {
                Locale locale = LocalizationManager.GetLocale(i);
                if (LocalizationSettings.SelectedLocale == locale)
                {
                    selectedIndex = i;
                }

                options.Add(new TMP_Dropdown.OptionData(locale.name));
            }

            _localesDropdown.options = options;
            _localesDropdown.value = selectedIndex;
        }

        private static void OnLocaleSelected(int localeIndex)
        {
            LocalizationManager.SetLocale(localeIndex);
        }
    }
}
