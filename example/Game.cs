/*
 * Boots the game and turns typed command lines into engine and pointer calls. Boot clears the
 * held-finger list, names three layers, builds the prefabs and pairs each scene name with its
 * builder; Start adds loading the lobby and running one frame. Execute splits a line into words
 * and dispatches on the lowercased first word in Run. Need and Number throw CommandException,
 * which Execute returns as its message; any other exception becomes an "error:" line, so a bad
 * command never escapes to the caller. The static fingers list lives across calls and maps object
 * names to pointer ids, so down, move and up on one object share an id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Example
{
    /// <summary>
    /// The start of the game (what the Unity player does: layers, prefab assets, scenes) and the
    /// typed commands that stand for the touch screen, the keyboard and the inspector's test
    /// buttons. Tests use the same calls.
    /// </summary>
    public static class Game
    {
        /// <summary>Scene names.</summary>
        public const string Lobby = "LobbyScene";
        public const string Play = "GameScene";

        /// <summary>The project's layer settings.</summary>
        public const int AirplaneLayer = 8;
        public const int ThreeDUiLayer = 9;
        public const int DeathZoneLayer = 10;

        // Held fingers: object name to pointer id, in the order they went down.
        private static readonly List<KeyValuePair<string, int>> fingers = new List<KeyValuePair<string, int>>();

        /// <summary>
        /// Fills the layer table, builds the prefab assets and registers the two scenes. Call after
        /// EngineHost.Reset (and after setting PersistentDataPath), then load LobbyScene.
        /// </summary>
        public static void Boot()
        {
            // Without this, a second Boot would keep ids from before, and move would keep driving
            // a finger that no longer exists.
            fingers.Clear();

            // These numbers must stay equal to the constants above, since Wall puts the arena
            // walls on DeathZoneLayer and DeathZoneMask shifts by it.
            EngineHost.SetLayer(AirplaneLayer, "Airplane");
            EngineHost.SetLayer(ThreeDUiLayer, "3DUI");
            EngineHost.SetLayer(DeathZoneLayer, "DeathZone");

            // Prefabs are built before any scene can load, because both scene builders read
            // Prefabs members such as Cloud, RainyCloud and FrameData.
            EngineHost.Build(Prefabs.BuildAll);

            // Each scene name is paired with the static method that lays that scene out; Start
            // loads Lobby right after.
            EngineHost.RegisterScene(Lobby, LobbySceneBuilder.Build);
            EngineHost.RegisterScene(Play, GameSceneBuilder.Build);
        }

        /// <summary>Boot, load the lobby and run its first frame (the player's start).</summary>
        public static void Start()
        {
            Boot();
            EngineHost.LoadScene(Lobby);
            EngineHost.Frame();
        }

        /// <summary>The layer mask SteeringAvoidance probes (the DeathZone layer).</summary>
        public static LayerMask DeathZoneMask()
        {
            // One bit per layer: layer 10 gives 1 << 10 = 1024, and the int converts implicitly to
            // a LayerMask.
            LayerMask mask = 1 << DeathZoneLayer;
            return mask;
        }

        /// <summary>The commands, for help texts.</summary>
        public static readonly string[] Commands =
        {
            "wait <seconds>", "click <object>", "type <object> <text>", "down <object> [x y]",
            "move <x> <y>", "up <object>", "drag <object> <dx>", "key <KeyCode> down|up",
            "pause <seconds>", "press <object> <button>", "screen", "quit",
        };

        /// <summary>
        /// Runs one command line and says what it did. Input commands (click, type, down, move, up,
        /// drag, key, press) are followed by one frame, as a touch is handled within a frame.
        /// Unknown commands and objects are reported; the game goes on.
        /// </summary>
        public static string Execute(string line)
        {
            // A null line counts as empty. Splitting with null separators and RemoveEmptyEntries
            // splits on any whitespace and drops empty runs, so "  click   Plane " gives ["click",
            // "Plane"]. A blank line returns "" and runs nothing.
            string[] words = (line ?? "").Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return "";
            }

            try
            {
                // Only the command word is lowercased; object names, key states and the trimmed
                // raw line (used by RestAfter) keep their case. line is non-null here, because a
                // null line leaves no words.
                string result = Run(words[0].ToLowerInvariant(), words, line.Trim());
                return result;
            }
            catch (CommandException e)
            {
                // A CommandException already carries the text the user should see, so it is
                // returned unchanged.
                return e.Message;
            }
            catch (Exception e)
            {
                // Any other failure is reported with its type name, e.g. "error:
                // NullReferenceException: ...", and Execute still returns normally.
                return "error: " + e.GetType().Name + ": " + e.Message;
            }
        }

        private static string Run(string command, string[] w, string line)
        {
            switch (command)
            {
                case "wait":
                {
                    // A missing or non-numeric value throws from Number. The reply shows the
                    // requested seconds and Time.time after the run.
                    float seconds = Number(w, 1);
                    EngineHost.Run(seconds);
                    return string.Format(CultureInfo.InvariantCulture, "waited {0} s (game time {1:0.00} s)", seconds, Time.time);
                }
                case "click":
                {
                    GameObject go = Need(w, 1);
                    // Click reports whether anything took the click. A frame runs either way, so
                    // the click's effects are already applied when this returns.
                    bool taken = PointerHost.Click(go);
                    EngineHost.Frame();
                    return taken ? "clicked " + go.name : "clicked " + go.name + " (not clickable: nothing happened)";
                }
                case "type":
                {
                    GameObject go = Need(w, 1);
                    // Skips "type" and the object name and keeps the rest, inner spaces included,
                    // so "type NameInput Red Baron" enters "Red Baron". With nothing after the
                    // name, "" is entered.
                    string text = RestAfter(line, 2);
                    bool taken = PointerHost.EndEdit(go, text);
                    EngineHost.Frame();
                    return taken ? "typed \"" + text + "\" into " + go.name : go.name + " takes no text now";
                }
                case "down":
                {
                    GameObject go = Need(w, 1);
                    // Both x and y are needed (four words). With only x, x is ignored and the
                    // object's own transform position is used.
                    Vector2 position = w.Length >= 4 ? new Vector2(Number(w, 2), Number(w, 3)) : go.transform.position.ToVec2();
                    // If this object already has a finger down, FingerDown returns that finger's
                    // id, so a repeated down never takes a second id.
                    int id = FingerDown(go.name);
                    bool taken = PointerHost.Down(go, position, id);
                    EngineHost.Frame();
                    return string.Format(CultureInfo.InvariantCulture, "finger {0} down on {1} at ({2:0}, {3:0}){4}", id, go.name, position.x, position.y, taken ? "" : " (nothing took it)");
                }
                case "move":
                {
                    var position = new Vector2(Number(w, 1), Number(w, 2));
                    // The coordinates are parsed before this check, so bad numbers report a number
                    // error even when no finger is down.
                    if (fingers.Count == 0)
                    {
                        return "no finger is down (use down <object> first)";
                    }
                    // Only the earliest held finger moves. With A (id 0) and B (id 1) down, move
                    // drives id 0 until A is lifted.
                    KeyValuePair<string, int> finger = fingers[0];
                    PointerHost.Move(position, finger.Value);
                    EngineHost.Frame();
                    return string.Format(CultureInfo.InvariantCulture, "finger {0} ({1}) moved to ({2:0}, {3:0})", finger.Value, finger.Key, position.x, position.y);
                }
                case "up":
                {
                    GameObject go = Need(w, 1);
                    // For an object with no held finger FingerUp returns 0, so a release with id 0
                    // is still sent.
                    int id = FingerUp(go.name);
                    bool taken = PointerHost.Up(go, id);
                    EngineHost.Frame();
                    return "finger " + id + " up from " + go.name + (taken ? "" : " (nothing took it)");
                }
                case "drag":
                {
                    GameObject go = Need(w, 1);
                    float dx = Number(w, 2);
                    bool taken = PointerHost.Drag(go, dx);
                    EngineHost.Frame();
                    return string.Format(CultureInfo.InvariantCulture, "dragged {0} by {1}{2}", go.name, dx, taken ? "" : " (nothing took it)");
                }
                case "key":
                {
                    // The KeyCode name is parsed ignoring case ("leftarrow" works), but the state
                    // word must be exactly lowercase "down" or "up".
                    if (w.Length < 3 || !Enum.TryParse(w[1], true, out KeyCode key) || !(w[2] == "down" || w[2] == "up"))
                    {
                        return "usage: key <KeyCode> down|up (e.g. key LeftArrow down, key Z up)";
                    }
                    EngineHost.SetKey(key, w[2] == "down");
                    EngineHost.Frame();
                    // The steering note is added whenever Application.isEditor is false.
                    return "key " + key + " " + w[2] + (Application.isEditor ? "" : " (the keyboard steers only with --editor)");
                }
                case "pause":
                {
                    float seconds = Number(w, 1);
                    // Unlike the input commands, no frame is run after this.
                    EngineHost.Pause(seconds);
                    return string.Format(CultureInfo.InvariantCulture, "app was in the background for {0} s", seconds);
                }
                case "press":
                    return Press(w, line);
                case "screen":
                    return ScreenPrinter.Print();
                case "quit":
                    // Nothing is stopped here; the reply is just the word "quit".
                    return "quit";
                // help is handled here but is not listed in Commands.
                case "help":
                    return "commands: " + string.Join(", ", Commands);
                default:
                    return "unknown command: " + w[0] + " (commands: " + string.Join(", ", Commands) + ")";
            }
        }

        private static string Press(string[] w, string line)
        {
            GameObject go = Need(w, 1);
            // Button labels may contain spaces, so the label is cut from the raw line rather than
            // taken from the words.
            string button = RestAfter(line, 2);
            // An object can carry several TestableBehavior components, and they are tried in
            // component order.
            TestableBehavior[] testers = go.GetComponents<TestableBehavior>();
            if (testers.Length == 0)
            {
                return go.name + " has no test buttons";
            }

            foreach (TestableBehavior tester in testers)
            {
                string[] labels = tester.GetButtons();
                // For each tester, a case-insensitive label match is tried first, then the word as
                // an index into that tester's labels. Because both checks finish before the next
                // tester, "press X 0" presses the first tester's first button even when a later
                // tester has a button labelled "0".
                int index = Array.FindIndex(labels, l => string.Equals(l, button, StringComparison.OrdinalIgnoreCase));
                if (index < 0 && int.TryParse(button, out int n) && n >= 0 && n < labels.Length)
                {
                    index = n;
                }
                if (index >= 0)
                {
                    tester.HandleButton(index);
                    EngineHost.Frame();
                    return "pressed " + go.name + " " + tester.GetType().Name + " \"" + labels[index] + "\"";
                }
            }

            // When nothing matched, every button is listed as TypeName "label", so the reply shows
            // what can be pressed.
            var all = testers.SelectMany(t => t.GetButtons().Select(l => t.GetType().Name + " \"" + l + "\""));
            return "unknown button \"" + button + "\" on " + go.name + " (buttons: " + string.Join(", ", all) + ")";
        }

        /// <summary>
        /// The object a command names: an active object of that name first, then an inactive one,
        /// then a live plane whose pilot has that name.
        /// </summary>
        public static GameObject Find(string name)
        {
            // Only the first inactive match is kept, and only as a fallback; the first active
            // match returns at once. The "(Clone)" form catches the names Unity gives to
            // instantiated copies.
            GameObject inactive = null;
            foreach (GameObject go in EngineHost.AllObjects())
            {
                if (go.name == name || go.name == name + "(Clone)")
                {
                    if (go.activeInHierarchy)
                    {
                        return go;
                    }
                    inactive = inactive ?? go;
                }
            }
            if (inactive != null)
            {
                return inactive;
            }

            // A second pass matches on pilot names: only active objects whose Airplane component
            // has that AirplaneName. If nothing matches, null is returned, which Need turns into
            // "unknown object".
            foreach (GameObject go in EngineHost.AllObjects())
            {
                var airplane = go.GetComponent<Airplane>();
                if (airplane != null && go.activeInHierarchy && airplane.AirplaneName == name)
                {
                    return go;
                }
            }
            return null;
        }

        private static GameObject Need(string[] w, int index)
        {
            // w[0] always exists here, because Execute returns early when there are no words.
            if (w.Length <= index)
            {
                throw new CommandException("missing object name: " + w[0] + " <object>");
            }
            GameObject go = Find(w[index]);
            if (go == null)
            {
                throw new CommandException("unknown object: " + w[index]);
            }
            return go;
        }

        private static float Number(string[] w, int index)
        {
            // With the invariant culture "1.5" parses the same on every system locale.
            // NumberStyles.Float allows a sign, an exponent and surrounding whitespace.
            if (w.Length <= index || !float.TryParse(w[index], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            {
                // The bad word is named only if there was one: "expected a number, got abc (wait)"
                // versus "expected a number (wait)".
                throw new CommandException("expected a number" + (w.Length > index ? ", got " + w[index] : "") + " (" + w[0] + ")");
            }
            return value;
        }

        // The text after the first n words of the line.
        private static string RestAfter(string line, int n)
        {
            // Works on the raw line so spacing inside the rest is kept. For "press Pilot  Fire
            // now" with n = 2, the passes give "Pilot  Fire now", then " Fire now", trimmed to
            // "Fire now". With fewer than n words the result is "".
            string rest = line;
            for (int i = 0; i < n; i++)
            {
                rest = rest.TrimStart();
                int space = rest.IndexOfAny(new[] { ' ', '\t' });
                rest = space < 0 ? "" : rest.Substring(space + 1);
            }
            return rest.Trim();
        }

        private static int FingerDown(string name)
        {
            int existing = fingers.FindIndex(f => f.Key == name);
            if (existing >= 0)
            {
                return fingers[existing].Value;
            }
            // Takes the lowest free id: with 0 and 2 held, the new finger gets 1. It is appended,
            // so list order stays the order fingers went down.
            int id = 0;
            while (fingers.Any(f => f.Value == id))
            {
                id++;
            }
            fingers.Add(new KeyValuePair<string, int>(name, id));
            return id;
        }

        private static int FingerUp(string name)
        {
            int index = fingers.FindIndex(f => f.Key == name);
            if (index < 0)
            {
                return 0;
            }
            // Removing the entry frees its id for the next FingerDown.
            int id = fingers[index].Value;
            fingers.RemoveAt(index);
            return id;
        }
    }

    /// <summary>A command the game cannot run (unknown object, missing number): reported, the game goes on.</summary>
    public sealed class CommandException : Exception
    {
        public CommandException(string message) : base(message)
        {
        }
    }
}
