using System;
using System.Collections.Generic;
using System.IO;
using ScriptableObjects;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Memory
{
    public class PartsTests
    {
        [Fact]
        public void FadeStopsInteractionAtItsStartAndRestoresItAtItsEnd()
        {
            var group = new GameObject("Group").AddComponent<CanvasGroup>();
            group.Fade(false, null, 0.1f);
            Player.Frame(0.02f);
            Assert.True(group.alpha > 0f && !group.interactable && !group.blocksRaycasts);
            Player.Frame(0.1f);
            Assert.Equal(0f, group.alpha);

            bool restoredFirst = false;
            group.Fade(true, () => restoredFirst = group.interactable && group.blocksRaycasts, 0.1f);
            Player.Frame(0.05f);
            Assert.False(group.interactable || group.blocksRaycasts);
            Player.Frame(0.1f);
            Assert.True(restoredFirst);
            Assert.Equal(1f, group.alpha);
        }

        [Fact]
        public void CreatePlayerPrefsSavesEveryPairFalseOnceOnly()
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
            ProgressHelper.CreatePlayerPrefs();
            foreach (LevelScriptableObject level in Levels())
            {
                Assert.False(ProgressHelper.GetBool(level.ID + Constants.IsLevelClearedKey));
                Assert.All(level.PairLabels, pair => Assert.True(PlayerPrefs.HasKey(pair.TableEntryReference.Key)));
                Assert.All(level.PairLabels, pair => Assert.False(ProgressHelper.GetBool(pair.TableEntryReference.Key)));
            }

            ProgressHelper.SaveBool("Career_Pair_1", true);
            ProgressHelper.CreatePlayerPrefs();
            Assert.True(ProgressHelper.GetBool("Career_Pair_1"));
        }

        [Fact]
        public void LocalesAreFoundByIndexAndNameAndSwitchTheLevelsTexts()
        {
            LevelScriptableObject career = Levels().Find(level => level.ID == "Career");
            Assert.Equal(2, LocalizationManager.GetLocalesCount());
            Assert.Same(LocalizationManager.GetLocale(1), LocalizationManager.GetLocale("French (fr)"));
            LocalizationManager.SetLocale(1);
            Assert.Equal("Carrière", career.LevelName);
            LocalizationManager.SetLocale(0);
            Assert.Equal("Career", career.LevelName);
        }

        private static List<LevelScriptableObject> Levels()
        {
            var levels = new List<LevelScriptableObject>();
            Addressables.LoadAssetsAsync<LevelScriptableObject>(Constants.LevelsKey, levels.Add);
            return levels;
        }
    }
}
