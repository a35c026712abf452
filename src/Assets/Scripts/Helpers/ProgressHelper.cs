/*
 * Stores boolean progress flags in PlayerPrefs as 0 or 1. On first run it seeds every level's
 * pair-unlock flags and cleared flag with false.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceLocations;

namespace Memory
{
    public static class ProgressHelper
    {
        private const string ArePlayerPrefsCreatedKey = "ArePairsPlayerPrefsCreated";
        private static List<ScriptableObjects.LevelScriptableObject> _levels = new List<ScriptableObjects.LevelScriptableObject>();

        public static bool GetBool(string key)
        {
            // An absent key reads as 0, so it reports false.
            return PlayerPrefs.GetInt(key) != 0;
        }

        public static void SaveBool(string key, bool value, bool saveNow = true)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
            if (saveNow)
            {
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Runs only while the marker key is absent. The marker is written last, after the flags of
        /// every level asset loaded under the levels label have been written unsaved, so the single
        /// Save at the end commits everything.
        /// </summary>
        public static void CreatePlayerPrefs()
        {
            if (PlayerPrefs.HasKey(ArePlayerPrefsCreatedKey))
            {
                return;
            }

            _levels.Clear();
            Addressables.LoadAssetsAsync<ScriptableObjects.LevelScriptableObject>(Constants.LevelsKey,
                    level => { _levels.Add(level); })
                .Completed += operation =>
            {
                foreach (var level in _levels)
                {
                    foreach (var pairLabel in level.PairLabels)
                    {
                        SaveBool(pairLabel.TableEntryReference.Key, false, false);
                    }

                    SaveBool(level.ID + Constants.IsLevelClearedKey, false, false);
                }

                SaveBool(ArePlayerPrefsCreatedKey, true);
            };
        }
    }
}
