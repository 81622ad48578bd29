/*
 * Runs the game from the console. It optionally takes a data folder, registers the scene builders,
 * loads MainMenu and steps one frame. It then passes each typed line to Commands.Execute until
 * input ends, "quit" is typed or play stops. Execute splits a line into a verb and an argument. It
 * then steps EngineHost (key presses and releases, frame runs) or acts on UI components found
 * through Find, and returns any message followed by Status. Find walks a slash path down from the
 * scene roots, and Click, Show, slide and Status all resolve their targets through it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEditor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Dalvavex.Example
{
    /// <summary>
    /// Starts the game the way its engine would: loads MainMenu, then turns typed lines into keys, clicks
    /// and time, printing one status line after each.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The first argument is made absolute and becomes the data path, and the folder is
            // created before any scene can write to it.
            if (args.Length > 0) Application.persistentDataPath = Path.GetFullPath(args[0]);
            Directory.CreateDirectory(Application.persistentDataPath);
            // Registration has to come before LoadScene, because it gives EngineHost the builder
            // that the name "MainMenu" refers to.
            Scenes.Register();
            EngineHost.LoadScene("MainMenu");
            // One frame is stepped before the first status line, so the loaded scene has run once
            // before it is read.
            EngineHost.Frame();
            Console.WriteLine(Commands.Status());
            string line;
            // The loop ends when input runs out, when a line trims to "quit", or when
            // EditorApplication.isPlaying becomes false. Blank lines print nothing, not even a
            // status line.
            while (EditorApplication.isPlaying && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length > 0) Console.WriteLine(Commands.Execute(line));
            }
        }
    }

    public static class Commands
    {
        /// <summary>
        /// One step of about 0.0167 seconds; every command that advances time does so in steps of
        /// this size.
        /// </summary>
        const float FrameTime = 1f / 60;

        /// <summary>Runs one command line; returns what it prints, the status line last.</summary>
        public static string Execute(string line)
        {
            // Splits the line into at most two pieces: "slide HUD/AmmoSlider% 0.5" gives "slide"
            // and "HUD/AmmoSlider% 0.5". The argument is trimmed, so extra spaces after the verb
            // are ignored.
            string[] words = line.Trim().Split(' ', 2);
            string argument = words.Length > 1 ? words[1].Trim() : "";
            string said = "";
            try
            {
                switch (words[0])
                {
                    case "wait":
                        EngineHost.Run(Number(argument), FrameTime);
                        break;
                    case "hold":
                        // "hold W 2" gives "W" and "2". If the seconds are missing, the
                        // IndexOutOfRangeException is caught below. Two spaces in a row produce an
                        // empty item, which fails to parse as a number.
                        string[] keyAndTime = argument.Split(' ');
                        KeyCode held = Key(keyAndTime[0]);
                        EngineHost.Press(held);
                        EngineHost.Run(Number(keyAndTime[1]), FrameTime);
                        EngineHost.Release(held);
                        // After the release, two more steps run before the status line is built,
                        // so the frames after the key-up are included in it.
                        EngineHost.Run(2 * FrameTime, FrameTime);
                        break;
                    case "press":
                        KeyCode pressed = Key(argument);
                        EngineHost.Press(pressed);
                        // For "press", the key is down for exactly one step, whereas "hold" keeps
                        // it down for the given seconds.
                        EngineHost.Frame(FrameTime);
                        EngineHost.Release(pressed);
                        EngineHost.Run(2 * FrameTime, FrameTime);
                        break;
                    case "name":
                        // Takes the first NewGameController found under any scene root. When there
                        // is none, a message is returned, but a frame is still stepped.
                        NewGameController newGame = EngineHost.Roots.Select(r => r.GetComponentInChildren<NewGameController>()).FirstOrDefault(c => c != null);
                        if (newGame == null) said = "no name field here\n";
                        else newGame.SetGameName(argument);
                        EngineHost.Frame(FrameTime);
                        break;
                    case "click":
                        said = Click(argument);
                        EngineHost.Frame(FrameTime);
                        break;
                    case "slide":
                        // The last space separates the path from the value, so the path may itself
                        // contain spaces. With no space, split is -1 and Substring throws
                        // ArgumentOutOfRangeException, which the ArgumentException filter below
                        // catches.
                        int split = argument.LastIndexOf(' ');
                        Slider slider = Find(argument.Substring(0, split))?.GetComponent<Slider>();
                        if (slider == null) said = "no slider at " + argument.Substring(0, split) + "\n";
                        else slider.value = Number(argument.Substring(split + 1));
                        EngineHost.Frame(FrameTime);
                        break;
                    case "show":
                        // "show" only reads state, so unlike the other commands it steps no frame.
                        said = Show(argument) + "\n";
                        break;
                    default:
                        said = "commands: wait S | hold KEY S | press KEY | name TEXT | click PATH | slide PATH VALUE | show PATH | quit\n";
                        break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                said = "cannot read '" + line.Trim() + "': " + e.Message + "\n";
            }
            // The status line is appended in every case, including after an error.
            return said + Status();
        }

        /// <summary>Scene, GameOn, PauseOn, HP and ammo as their sliders show them, the score text and the player's position.</summary>
        public static string Status()
        {
            // Each missing object shows as "-". In MainMenu, which has no HUD or Mission, the last
            // four fields are "-".
            Slider hp = Find("HUD/SuperHPSlider%")?.GetComponent<Slider>();
            Slider ammo = Find("HUD/AmmoSlider%")?.GetComponent<Slider>();
            Text score = Find("HUD/ScoreText%")?.GetComponent<Text>();
            GameObject player = Find("Mission/Player");
            // Invariant culture keeps the decimal point fixed, so a slider value of 0.5 always
            // prints as "0.50".
            return string.Format(CultureInfo.InvariantCulture, "[{0}] GameOn={1} PauseOn={2} HP={3} Ammo={4} Score={5} Player={6}",
                EngineHost.SceneName, GameplayController.GameOn, GameplayController.PauseOn,
                hp == null ? "-" : hp.value.ToString("0.00", CultureInfo.InvariantCulture),
                ammo == null ? "-" : ammo.value.ToString("0.00", CultureInfo.InvariantCulture),
                score == null ? "-" : score.text, player == null ? "-" : player.transform.position.ToString());
        }

        /// <summary>A path of object names from a scene root; a segment #N is the N-th child, counted from 0.</summary>
        public static GameObject Find(string path)
        {
            // "HUD/#0" resolves to the HUD root's first child, and "Mission/Player" to the child
            // named Player under the Mission root. Names containing a slash cannot be reached.
            string[] parts = path.Split('/');
            // The first segment has to match a root's name. When it does not, current is null and
            // the result is null.
            Transform current = EngineHost.Roots.FirstOrDefault(r => r.name == parts[0])?.transform;
            foreach (string part in parts.Skip(1))
            {
                if (current == null) return null;
                // A #N segment that does not parse, or whose N is not below childCount, makes
                // current null, and the next segment or the return then gives null.
                if (part.StartsWith("#")) current = int.TryParse(part.Substring(1), out int n) && n < current.childCount ? current.GetChild(n) : null;
                else current = current.Find(part);
            }
            return current?.gameObject;
        }

        /// <summary>
        /// Checks are made in order: the object exists, it is active in the hierarchy, then it has
        /// a Button (which must be interactable) or, failing that, an IPointerClickHandler. An
        /// object that has both is clicked through its Button. Success returns an empty string.
        /// </summary>
        static string Click(string path)
        {
            GameObject target = Find(path);
            if (target == null) return "no object at " + path + "\n";
            if (!target.activeInHierarchy) return path + " is hidden\n";
            Button button = target.GetComponent<Button>();
            if (button != null)
            {
                if (!button.interactable) return path + " is not interactable\n";
                button.onClick.Invoke();
                return "";
            }
            IPointerClickHandler handler = target.GetComponent<IPointerClickHandler>();
            if (handler == null) return "nothing to click at " + path + "\n";
            // The handler gets a fresh left-button event with no position or other pointer data.
            handler.OnPointerClick(new PointerEventData { button = PointerEventData.InputButton.Left });
            return "";
        }

        /// <summary>
        /// Builds one line listing the path, activity, position and up vector. A field is then
        /// added for each component type present: Text, Slider, Button, Toggle, Image, AudioSource
        /// and ScrollRect. Last come the child names.
        /// </summary>
        static string Show(string path)
        {
            GameObject target = Find(path);
            if (target == null) return "no object at " + path;
            string shown = path + ": active=" + target.activeInHierarchy + " position=" + target.transform.position + " up=" + target.transform.up;
            Text text = target.GetComponent<Text>();
            // Newlines in the text become " | ", so the result stays on one console line.
            if (text != null) shown += " text=\"" + text.text.Replace("\n", " | ") + "\"";
            Slider slider = target.GetComponent<Slider>();
            if (slider != null) shown += " slider=" + slider.value.ToString("0.00", CultureInfo.InvariantCulture);
            Button button = target.GetComponent<Button>();
            if (button != null) shown += " interactable=" + button.interactable;
            Toggle toggle = target.GetComponent<Toggle>();
            if (toggle != null) shown += " toggle=" + toggle.isOn;
            Image image = target.GetComponent<Image>();
            if (image != null) shown += " image=" + (image.sprite == null ? "none" : image.sprite.name);
            AudioSource audio = target.GetComponent<AudioSource>();
            if (audio != null) shown += " audio=" + (audio.clip == null ? "none" : audio.clip.name) + (audio.isPlaying ? " playing" : " stopped") + " volume=" + audio.volume.ToString("0.##", CultureInfo.InvariantCulture);
            ScrollRect scroll = target.GetComponent<ScrollRect>();
            if (scroll != null) shown += " scroll=" + scroll.verticalNormalizedPosition.ToString("0.00", CultureInfo.InvariantCulture);
            if (target.transform.childCount > 0) shown += " children=" + string.Join(",", Enumerable.Range(0, target.transform.childCount).Select(i => target.transform.GetChild(i).name));
            return shown;
        }

        /// <summary>
        /// Always parsed with the invariant culture, so "0.5" works whatever the machine's locale.
        /// </summary>
        static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        /// <summary>
        /// Case-insensitive, so "space" gives KeyCode.Space. An unknown name throws
        /// ArgumentException, which Execute reports.
        /// </summary>
        static KeyCode Key(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }
}
