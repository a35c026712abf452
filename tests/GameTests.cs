using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EditorVisualizers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Memory
{
    // Plays the game through the scene that the example builds and its typed commands.
    public sealed class GameTests : IDisposable
    {
        private readonly string _prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        private Host _host;

        public GameTests()
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", _prefs);
            LocalizationManager.SetLocale(0);
            _host = new Host();
        }

        public void Dispose()
        {
            _host.Dispose();
        }

        [Fact]
        public void StartSelectsTheMostImportantLevelAndCreatesProgress()
        {
            string screen = _host.Screen();
            Assert.Contains("Play [button]\n        Text \"Career\"", screen);
            Assert.Contains("Locales [*English (en), French (fr)]", screen);
            Assert.Equal(new[] { "Career", "Studies", "Hobbies" }, GameManager.Instance.Levels.Select(level => level.ID));
            Assert.True(PlayerPrefs.HasKey("Hobbies_Pair_2") && PlayerPrefs.HasKey("Studies_IsLevelCleared"));
        }

        [Fact]
        public void NextAndPreviousWrapRoundTheLevels()
        {
            Assert.Contains("Text \"Hobbies\"", Do("click Previous"));
            Assert.Contains("Text \"Career\"", Do("click Next"));
            Assert.Contains("Text \"Studies\"", Do("click Next"));
        }

        [Fact]
        public void PlayDealsTwoHiddenCardsAPairInThePairsColour()
        {
            string screen = Do("click Play");
            Assert.DoesNotContain("MainMenu", screen);
            Assert.Contains("  Level\n", screen);
            List<Card> cards = Cards();
            Assert.Equal(6, cards.Count);
            Assert.DoesNotContain(cards, TextShown);
            List<string> keys = GameManager.Instance.CurrentLevel.PairLabels.Select(pair => pair.TableEntryReference.Key).ToList();
            for (int i = 0; i < keys.Count; i++)
            {
                Assert.Equal(2, cards.Count(card => card.Data.Key == keys[i] && card.GetComponentInChildren<TMP_Text>().color.Equals(Constants.PairColors[i])));
            }
        }

        [Fact]
        public void APairFoundStaysShownStopsReactingAndIsUnlocked()
        {
            Do("click Play");
            List<Card> cards = Cards();
            int twin = Twin(cards, 0);
            Do("click Card(Clone) 1");
            Do($"click Card(Clone) {twin + 1}");
            Assert.True(TextShown(cards[0]) && TextShown(cards[twin]));
            Assert.False(cards[0].IsInteractive || cards[twin].IsInteractive);
            Assert.True(ProgressHelper.GetBool(cards[0].Data.Key));
        }

        [Fact]
        public void DifferentLabelsFadeOutAgain()
        {
            Do("click Play");
            List<Card> cards = Cards();
            int other = cards.FindIndex(card => card.Data.Label != cards[0].Data.Label);
            Do("click Card(Clone) 1");
            Do($"click Card(Clone) {other + 1}");
            Assert.False(TextShown(cards[0]) || TextShown(cards[other]));
        }

        [Fact]
        public void TheSameCardTwiceOrAFoundCardIsNotCompared()
        {
            Do("click Play");
            List<Card> cards = Cards();
            Do("click Card(Clone) 1");
            Do("click Card(Clone) 1");
            Assert.False(ProgressHelper.GetBool(cards[0].Data.Key));
            Do($"click Card(Clone) {Twin(cards, 0) + 1}");
            int other = cards.FindIndex(card => card.Data.Label != cards[0].Data.Label);
            Do("click Card(Clone) 1");
            Do($"click Card(Clone) {other + 1}");
            Assert.True(TextShown(cards[other]));
        }

        [Fact]
        public void PointerEnterAndExitColourTheEdge()
        {
            Do("click Play");
            Image edge = Cards()[0].GetComponent<Image>();
            Do("hover Card(Clone) 1");
            Assert.Equal(Color.yellow, edge.color);
            Do("leave Card(Clone) 1");
            Assert.Equal(Color.clear, edge.color);
        }

        [Fact]
        public void TheLastPairClearsTheLevelAndShowsVictory()
        {
            Do("click Play");
            string screen = ClearLevel();
            Assert.Contains("Text \"You know my career!\"", screen);
            Assert.Contains("PlayNext [button]\n      Text \"Studies\"", screen);
            Assert.True(ProgressHelper.GetBool("Career_IsLevelCleared"));
        }

        [Fact]
        public void PlayNextPlaysTheNextLevel()
        {
            Do("click Play");
            ClearLevel();
            string screen = Do("click PlayNext");
            Assert.DoesNotContain("Victory", screen);
            Assert.Equal("Studies", GameManager.Instance.CurrentLevel.ID);
            Assert.Equal(4, Cards().Count(card => card.Data.Key.StartsWith("Studies_") && !TextShown(card)));
        }

        [Fact]
        public void MenuReturnsFromTheLevelTheVictoryAndTheUnlockedContent()
        {
            Do("click Play");
            Assert.Contains("MainMenu", Do("click Menu"));
            Do("click Unlocked");
            Assert.Contains("MainMenu", Do("click Menu"));
            Do("click Play");
            ClearLevel();
            string screen = Do("click Menu");
            Assert.DoesNotContain("Menu [button]", screen);
            Assert.Contains("Play [button, not interactable]\n        Text \"Career\"", screen);
        }

        [Fact]
        public void UnlockedContentShowsFoundPairsOnceAndPersists()
        {
            Do("click Play");
            List<Card> cards = Cards();
            string label = cards[0].Data.Label;
            Do("click Card(Clone) 1");
            Do($"click Card(Clone) {Twin(cards, 0) + 1}");
            Do("click Menu");
            Do("click Unlocked");
            Do("click Menu");
            string screen = Do("click Unlocked");
            Assert.Contains("Text \"Jobs\"\n          Container\n            LevelDisplay(Clone)\n              Text \"Career\"", screen);
            Assert.DoesNotContain("Studies", screen);
            Card unlocked = Assert.Single(Cards());
            Assert.Equal(label, unlocked.Data.Label);
            Assert.True(TextShown(unlocked) && !unlocked.IsInteractive);

            _host.Dispose();
            string copy = _prefs + ".copy";
            File.Copy(_prefs, copy);
            Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", copy);
            _host = new Host();
            Assert.Contains($"Text \"{label}\"", Do("click Unlocked"));
        }

        [Fact]
        public void ChoosingALocaleSwitchesTheTextsReadAfterIt()
        {
            Assert.Contains("Locales [English (en), *French (fr)]", Do("choose Locales 1"));
            Do("click Next");
            Assert.Contains("Text \"Carrière\"", Do("click Previous"));
            Do("click Play");
            Assert.Contains(Cards(), card => card.Data.Label == "Développeur de jeux");
            Assert.Contains("Text \"Vous connaissez ma carrière !\"", ClearLevel());
            Do("click Menu");
            Assert.Contains("Text \"Emplois\"", Do("click Unlocked"));
        }

        [Fact]
        public void TheBackgroundColourChangesWithTime()
        {
            Image background = _host.ShownObjects.First(shown => shown.name == "Background").GetComponent<Image>();
            Color before = background.color;
            Do("wait 0.5");
            Assert.NotEqual(before, background.color);
        }

        [Fact]
        public void QuitEndsThePlayer()
        {
            bool quit = false;
            Action onQuit = () => quit = true;
            Application.quitting += onQuit;
            Do("click Quit");
            Application.quitting -= onQuit;
            Assert.True(quit);
        }

        [Fact]
        public void TheEditorNoteRemovesItselfWhenTheSceneStarts()
        {
            GameObject manager = _host.ShownObjects.First(shown => shown.name == "GameManager");
            Assert.Null(manager.GetComponent<EditorNote>());
            Assert.NotNull(manager.GetComponent<GameManager>());
        }

        private string Do(string command)
        {
            return _host.Execute(command);
        }

        private List<Card> Cards()
        {
            return _host.ShownObjects.Select(shown => shown.GetComponent<Card>()).Where(card => card != null).ToList();
        }

        private bool TextShown(Card card)
        {
            return _host.ShownObjects.Contains(card.GetComponentInChildren<TMP_Text>().gameObject);
        }

        private static int Twin(List<Card> cards, int index)
        {
            return cards.FindIndex(card => card != cards[index] && card.Data.Label == cards[index].Data.Label);
        }

        // Finds every pair of the level being played and returns the screen after the last.
        private string ClearLevel()
        {
            List<Card> cards = Cards();
            string screen = null;
            for (int i = 0; i < cards.Count; i++)
            {
                if (cards[i].IsInteractive)
                {
                    Do($"click Card(Clone) {i + 1}");
                    screen = Do($"click Card(Clone) {Twin(cards, i) + 1}");
                }
            }

            return screen;
        }
    }
}
