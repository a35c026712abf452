// The host's part of Unity for this game: builds the game's one scene and its prefabs in code, runs the
// player loop, reads one typed command a line and prints the screen as text after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using EditorVisualizers;
using Memory.UnlockedContentDisplay;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Memory
{
    /// <summary>
    /// Owns two roots: _scene, whose shown objects Screen lists, and _prefabs, for templates that
    /// Screen never lists. The constructor wires both, Execute drives them and Dispose destroys
    /// both.
    /// </summary>
    public sealed class Host : IDisposable
    {
        /// <summary>
        /// Simulated seconds per frame, so one second of play is 50 frames; Run steps the player
        /// loop in these fixed slices and never reads a clock.
        /// </summary>
        private const float FrameTime = 0.02f;
        /// <summary>
        /// Frames are run for this long after building and after every accepted command: 1.5 / 0.02
        /// gives 75 frames for fades and coroutines to advance before the screen is printed.
        /// </summary>
        private const float CommandTime = 1.5f;
        private readonly GameObject _scene = new GameObject("Scene");
        private readonly GameObject _prefabs = new GameObject("Prefabs");

        public Host()
        {
            // Both roots start inactive, and _scene is activated only after every field below is
            // set; _prefabs stays inactive for the host's life.
            _scene.SetActive(false);
            _prefabs.SetActive(false);

            // The card template is an Image edge with a child text; the CanvasGroup on the text
            // lets its alpha hide the label from Screen while the card itself stays listed.
            Image edge = Add<Image>(_prefabs, "Card");
            TMP_Text cardText = Add<TMP_Text>(edge.gameObject, "Text");
            cardText.gameObject.AddComponent<CanvasGroup>();
            Player.Set(edge.gameObject.AddComponent<Card>(), "_text", cardText, "_edgeImage", edge);

            Image background = Add<Image>(_scene, "Background");
            Player.Set(background.gameObject.AddComponent<BackgroundManager>(), "_backgroundImage", background);

            // The main menu has a level selector (Play with a label, Next, Previous), a locale
            // dropdown driven by LocalesDropdown, and Quit and Unlocked buttons.
            GameObject menu = AddScreen("MainMenu", out MainMenuUIManager mainMenu);
            SelectionButtons levelSelection = Add<SelectionButtons>(menu, "LevelSelection");
            Button play = Add<Button>(levelSelection.gameObject, "Play");
            Add<TMP_Text>(play.gameObject, "Text");
            Player.Set(levelSelection, "_mainButton", play, "_nextButton", Add<Button>(levelSelection.gameObject, "Next"),
                "_previousButton", Add<Button>(levelSelection.gameObject, "Previous"));
            TMP_Dropdown locales = Add<TMP_Dropdown>(menu, "Locales");
            Player.Set(mainMenu, "_levelSelection", levelSelection, "_quitButton", Add<Button>(menu, "Quit"),
                "_localesDropdown", locales.gameObject.AddComponent<LocalesDropdown>(),
                "_unlockedContentButton", Add<Button>(menu, "Unlocked"));

            GameObject level = AddScreen("Level", out GameUIManager levelUI);
            Player.Set(levelUI, "_menuReturnButton", Add<Button>(level, "Menu"));
            GameObject unlocked = AddScreen("UnlockedContent", out UnlockedContentUIManager unlockedUI);
            Player.Set(unlockedUI, "_menuReturnButton", Add<Button>(unlocked, "Menu"));
            ScrollRect scroll = Add<ScrollRect>(unlocked, "Scroll");
            scroll.content = (RectTransform)Add(scroll.gameObject, "Content").transform;
            // The display templates are built under _prefabs, so they never appear on the screen.
            Player.Set(unlockedUI, "_scrollRect", scroll, "_levelTypeDisplayPrefab", Display<LevelTypeDisplay>(),
                "_levelDisplayPrefab", Display<LevelDisplay>(), "_cardPrefab", edge.gameObject);

            GameObject victory = AddScreen("Victory", out VictoryUIManager victoryUI);
            Button playNext = Add<Button>(victory, "PlayNext");
            Add<TMP_Text>(playNext.gameObject, "Text");
            Player.Set(victoryUI, "_victoryText", Add<TMP_Text>(victory, "Text"), "_playNextButton", playNext,
                "_menuReturnButton", Add<Button>(victory, "Menu"));

            // The GameManager is built last because it takes every UI manager above, the card
            // template and the Cards parent inside the Level screen.
            GameManager gameManager = Add<GameManager>(_scene, "GameManager");
            gameManager.gameObject.AddComponent<EditorNote>();
            Player.Set(gameManager, "_cardPrefab", edge.gameObject, "_cardParent", Add(level, "Cards").transform,
                "_mainMenuUIManager", mainMenu, "_levelUIManager", levelUI,
                "_unlockedContentUIManager", unlockedUI, "_victoryUIManager", victoryUI);

            _scene.SetActive(true);
            // Start methods and opening fades get their frames before Main prints the first
            // screen.
            Run(CommandTime);
        }

        public static void Main()
        {
            bool quit = false;
            // Set when anything calls Application.Quit. In this player that call only raises the
            // event, so ending the loop below is what ends the program.
            Application.quitting += () => quit = true;
            using var host = new Host();
            Console.Write(host.Screen());
            // Stops on quit, on end of input, or on a line that reads quit after trimming. The
            // flag is checked before each read, so a command that quits still prints its screen.
            for (string line; !quit && (line = Console.ReadLine()) != null && line.Trim() != "quit";)
            {
                Console.Write(host.Execute(line));
            }
        }

        // Runs the command, then about one second of frames, and returns the screen or what was wrong.
        public string Execute(string line)
        {
            // Empty entries are dropped, so extra spaces are harmless; a blank line leaves command
            // null and gets the unknown-command reply.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string command = words.FirstOrDefault();
            // The number is read in invariant format: wait 2 runs 100 frames here and 75 more
            // below. A wait with no number or a bad one is an unknown command.
            if (command == "wait" && float.TryParse(words.ElementAtOrDefault(1), NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            {
                Run(seconds);
            }
            else if (new[] { "click", "hover", "leave", "choose" }.Contains(command))
            {
                // The third word counts matches for click, hover and leave, and gives the option
                // index for choose; if it is missing or not a number, it is 1.
                int number = int.TryParse(words.ElementAtOrDefault(2), out int parsed) ? parsed : 1;
                // Matches exact names in Screen order: click Card 3 takes the third shown Card. A
                // number of 0 or less skips nothing, so it takes the first.
                GameObject target = ShownObjects.Where(shown => shown.name == words.ElementAtOrDefault(1))
                    .Skip(command == "choose" ? 0 : number - 1).FirstOrDefault();
                var dropdown = target?.GetComponent<TMP_Dropdown>();
                // Failures return at once, without running frames.
                if (target == null || (command == "choose" && dropdown == null))
                {
                    return $"No {(command == "choose" ? "dropdown" : "object")} named {words.ElementAtOrDefault(1)} is shown.{Environment.NewLine}";
                }

                // For choose, the argument is ignored and the dropdown's value is set to the
                // index, which is not compared with the option count here.
                Action<GameObject> act = command switch
                {
                    "click" => Player.Click,
                    "hover" => Player.Enter,
                    "leave" => Player.Exit,
                    _ => _ => dropdown.value = number
                };
                // Player delivers the event only if the target is active in the hierarchy and
                // every CanvasGroup on it or above blocks raycasts; otherwise nothing happens, but
                // the frames still run.
                act(target);
            }
            else
            {
                return $"Unknown command: {line}. Commands: click NAME [N], hover NAME [N], leave NAME [N], choose NAME INDEX, wait SECONDS, quit.{Environment.NewLine}";
            }

            Run(CommandTime);
            return Screen();
        }

        // Each shown object, indented, with its text, button, dropdown and image colour.
        public string Screen()
        {
            // Each line holds two spaces per depth, the name, the text in quotes, the button
            // state, the options with * before the selected one, and the colour as RGBA.
            var screen = new StringBuilder();
            foreach ((GameObject shown, int depth) in Shown(_scene, 0))
            {
                screen.Append(' ', depth * 2).Append(shown.name);
                if (shown.GetComponent<TMP_Text>() is TMP_Text text)
                {
                    screen.Append($" \"{text.text}\"");
                }

                if (shown.GetComponent<Button>() is Button button)
                {
                    screen.Append(button.interactable ? " [button]" : " [button, not interactable]");
                }

                if (shown.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown)
                {
                    screen.Append(" [" + string.Join(", ", dropdown.options.Select((option, i) => (i == dropdown.value ? "*" : "") + option.text)) + "]");
                }

                if (shown.GetComponent<Image>() is Image image)
                {
                    screen.Append(" " + image.color);
                }

                screen.AppendLine();
            }

            return screen.ToString();
        }

        /// <summary>
        /// These are the same objects, in the same order, as the lines of Screen, and Execute
        /// counts N in this order.
        /// </summary>
        public IEnumerable<GameObject> ShownObjects => Shown(_scene, 0).Select(shown => shown.Item1);

        public void Dispose()
        {
            Object.Destroy(_scene);
            Object.Destroy(_prefabs);
        }

        // The active objects with no CanvasGroup on them or above them at alpha 0, and their depths.
        private static IEnumerable<(GameObject, int)> Shown(GameObject gameObject, int depth)
        {
            // An inactive object, or one whose own CanvasGroup has alpha exactly 0, hides its
            // whole subtree. A group mid-fade, such as alpha 0.5, still shows, and with no group
            // the test is null == 0, which is false.
            if (!gameObject.activeSelf || gameObject.GetComponent<CanvasGroup>()?.alpha == 0f)
            {
                yield break;
            }

            yield return (gameObject, depth);
            foreach (Transform child in gameObject.transform)
            {
                foreach ((GameObject, int) shown in Shown(child.gameObject, depth + 1))
                {
                    yield return shown;
                }
            }
        }

        private static void Run(float seconds)
        {
            // Runs ceil(seconds / FrameTime) frames: wait 0.05 gives 2.5, so frames 0, 1 and 2
            // run. Zero or negative seconds run none.
            for (int frame = 0; frame < seconds / FrameTime; frame++)
            {
                Player.Frame(FrameTime);
            }
        }

        private static GameObject Add(GameObject parent, string name)
        {
            var gameObject = new GameObject(name);
            gameObject.transform.parent = parent.transform;
            return gameObject;
        }

        private static T Add<T>(GameObject parent, string name) where T : Component, new()
        {
            return Add(parent, name).AddComponent<T>();
        }

        private GameObject AddScreen<T>(string name, out T manager) where T : UIManager, new()
        {
            GameObject screen = Add(_scene, name);
            // The CanvasGroup goes on before the manager because UIManager.Awake looks it up on
            // the same object. Shown also hides the screen when that group's alpha is 0.
            screen.AddComponent<CanvasGroup>();
            manager = screen.AddComponent<T>();
            return screen;
        }

        private GameObject Display<T>() where T : BaseDisplay, new()
        {
            T display = Add<T>(_prefabs, typeof(T).Name);
            Player.Set(display, "_text", Add<TMP_Text>(display.gameObject, "Text"), "_container", Add(display.gameObject, "Container").transform);
            return display.gameObject;
        }
    }
}
