/*
 * Renders what is on screen as a plain-text snapshot. Print writes a header stamped with
 * Time.time, and PrintWorld summarises the lobby plane, the player's plane and what the game
 * camera sees around it. Walk then visits every root object depth-first in hierarchy order,
 * tracking the current canvas name and indent. It hands each RectTransform to PrintElement, which
 * picks the first matching element kind and reports whether the children are already covered. All
 * output goes through Line, which shares one Output and writes a "[canvas]" heading only when the
 * canvas changes.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The "screen" command: what a player sees, as text. Every active text, input field and
    /// button in hierarchy order (a button with its interactable state), grouped under the
    /// visible canvases; rows and list items on one line; bars, radar dots and flying icons too.
    /// </summary>
    public static class ScreenPrinter
    {
        /// <summary>
        /// One instance is shared across the whole print, so Line can compare each canvas against
        /// the last heading written.
        /// </summary>
        private sealed class Output
        {
            public readonly StringBuilder Text = new StringBuilder();
            /// <summary>
            /// Starts as null, so the first line with a non-null canvas always writes its heading.
            /// </summary>
            public string Heading;
        }

        /// <summary>Prints the screen.</summary>
        public static string Print()
        {
            var output = new Output();
            output.Text.AppendFormat(CultureInfo.InvariantCulture, "--- screen at {0:0.00} s ---", Time.time);
            PrintWorld(output);
            // Objects are snapshotted with ToList before iterating. Walks start only at roots, so
            // each child is reached once through its parent.
            foreach (GameObject go in EngineHost.AllObjects().ToList())
            {
                if (go.transform.parent == null)
                {
                    // Canvas starts as null, so the first RectTransform below a non-UI root opens
                    // a canvas.
                    Walk(go.transform, null, 1, output);
                }
            }
            return output.Text.ToString();
        }

        // What the 3D view shows that matters to a player: the lobby's plane, the player's plane and
        // what is in view around it.
        private static void PrintWorld(Output output)
        {
            var lobby = Object.FindObjectOfType<LobbyScene>();
            if (lobby != null && lobby.planePivot != null && lobby.planePivot.childCount > 0)
            {
                // The last child of planePivot is reported as the shown plane. A local z below
                // -0.01 is reported as flying off.
                Transform plane = lobby.planePivot.GetChild(lobby.planePivot.childCount - 1);
                bool flying = lobby.planePivot.localPosition.z < -0.01f;
                Line(output, "World", 1, lobby.planePivot.name, "plane", FrameName(plane.name) + (flying ? ", flying off" : ""));
            }

            var manager = Object.FindObjectOfType<AirplaneManager>();
            Player player = manager != null ? manager.CurrentPlayer : null;
            if (player != null && player.gameObject.activeInHierarchy)
            {
                Airplane a = player.Airplane;
                Vector3 p = player.transform.position;
                // The other-plane count is all entries in Airplanes minus one, including killed or
                // out-of-view planes.
                Line(output, "World", 1, FrameName(player.gameObject.name), "your plane", string.Format(CultureInfo.InvariantCulture,
                    "{0}, {1} other planes", Describe(a, string.Format(CultureInfo.InvariantCulture, "({0:0}, {1:0})", p.x, p.y)),
                    manager.Airplanes.Count - 1));
                PrintInView(output, manager, a);
            }
        }

        // What the game camera shows around your plane: the other live planes nearest first, the
        // heart boxes, and the cubes as a count. Offsets are in world units, dx east and dy north.
        private static void PrintInView(Output output, AirplaneManager manager, Airplane mine)
        {
            var gameCamera = Object.FindObjectOfType<GameCamera>();
            Camera camera = gameCamera != null ? gameCamera.GetComponent<Camera>() : null;
            // Without a GameCamera carrying a Camera, nothing in view is printed.
            if (camera == null)
            {
                return;
            }
            Vector3 c = camera.transform.position;
            Vector2 me = mine.Position;
            bool InView(Vector3 w)
            {
                // This is the visible half-height at the object's depth for a perspective camera.
                // At depth 20 with a 60 degree field of view it is 20 × tan 30° ≈ 11.5, and on a
                // 1080 by 1920 screen the half-width is 11.5 × 0.5625 ≈ 6.5.
                float halfHeight = (w.z - c.z) * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
                float halfWidth = halfHeight * Screen.width / Screen.height;
                return Mathf.Abs(w.x - c.x) <= halfWidth && Mathf.Abs(w.y - c.y) <= halfHeight;
            }
            string Offset(Vector3 w)
            {
                // The format gives a sign to non-zero values, so dx 12.4 and dy -3.6 print as
                // (+12, -4) from you.
                return string.Format(CultureInfo.InvariantCulture, "({0:+0;-0;0}, {1:+0;-0;0}) from you", w.x - me.x, w.y - me.y);
            }

            // Your own plane and killed, inactive or out-of-view planes are dropped, and the rest
            // are sorted by distance from your plane.
            var planes = manager.Airplanes
                .Where(o => o != mine && !o.Killed && o.gameObject.activeInHierarchy && InView(o.transform.position))
                .OrderBy(o => (o.Position - me).magnitude);
            foreach (Airplane other in planes)
            {
                Line(output, "World", 2, other.AirplaneName, "plane", Describe(other, Offset(other.transform.position)));
            }

            // Cubes are only counted, and the count line is printed even when it is zero.
            int cubes = 0;
            foreach (GameObject go in EngineHost.AllObjects())
            {
                var item = go.GetComponent<MovableItem>();
                if (item == null || !item.isActive || !go.activeInHierarchy || !InView(go.transform.position))
                {
                    continue;
                }
                if (item is HeartBox)
                {
                    Line(output, "World", 2, FrameName(go.name), "heart box", "at " + Offset(go.transform.position));
                }
                else if (item is Cube)
                {
                    cubes++;
                }
            }
            Line(output, "World", 2, "Cubes", "in view", cubes.ToString(CultureInfo.InvariantCulture));
        }

        // A plane's frame, where it is, heading, size and health.
        private static string Describe(Airplane a, string at)
        {
            // The rounded direction is folded into 0 to 359. For example, -90.4 rounds to -90, -90
            // % 360 is -90, adding 360 gives 270, and % 360 leaves 270.
            int heading = (((int)System.Math.Round(a.Motor.GetCurrentDirection()) % 360) + 360) % 360;
            return string.Format(CultureInfo.InvariantCulture, "{0} at {1}, heading {2} deg, size {3}, health {4:0}/{5:0}",
                FrameName(a.LastFrameName ?? ""), at, heading, a.SizeScore, a.Health.Health, a.Health.MaxHealth);
        }

        private static string FrameName(string name)
        {
            // This removes the 7-character "(Clone)" suffix Instantiate appends, so "Enemy(Clone)"
            // becomes "Enemy".
            return name.EndsWith("(Clone)") ? name.Substring(0, name.Length - 7) : name;
        }

        private static void Walk(Transform t, string canvas, int indent, Output output)
        {
            GameObject go = t.gameObject;
            // A hidden or faded object skips its whole subtree.
            if (!go.activeInHierarchy || IsFaded(go))
            {
                return;
            }

            // A canvas: a CanvasBase, or a UI object whose parent is not UI.
            if (t is RectTransform && (canvas == null || go.GetComponent<CanvasBase>() != null))
            {
                canvas = go.name;
            }

            // Non-UI transforms never print; their children are still walked.
            if (t is RectTransform && PrintElement(go, canvas, ref indent, output))
            {
                return;
            }

            // Children inherit the indent, which PrintElement raises only for airframe items.
            for (int i = 0; i < t.childCount; i++)
            {
                Walk(t.GetChild(i), canvas, indent, output);
            }
        }

        // Prints the element on this object, if any; true when its children are already covered.
        private static bool PrintElement(GameObject go, string canvas, ref int indent, Output output)
        {
            // The first matching kind wins, so a button prints with all the texts below it and its
            // children are not walked again.
            var button = go.GetComponent<Button>();
            if (button != null)
            {
                // A button counts as interactable only when its flag is set and
                // PointerHost.IsClickable also agrees.
                bool on = button.interactable && PointerHost.IsClickable(go);
                Line(output, canvas, indent, go.name, on ? "button" : "button, not interactable", Texts(go));
                return true;
            }

            var input = go.GetComponent<InputField>();
            if (input != null)
            {
                Line(output, canvas, indent, go.name, "input field", "\"" + input.text + "\"");
                return true;
            }

            var rankingItem = go.GetComponent<RankingItem>();
            if (rankingItem != null)
            {
                // The first Image found, searching from the object itself and including inactive
                // children, marks the player's own row when it is enabled.
                var bg = go.GetComponentsInChildren<Image>(true).FirstOrDefault();
                bool mine = bg != null && bg.enabled;
                Line(output, canvas, indent, go.name, mine ? "rank, you" : "rank", Texts(go));
                return true;
            }

            if (go.GetComponent<StatsRow>() != null || go.GetComponent<ResultRow>() != null || go.GetComponent<StatusBarNumber>() != null)
            {
                Line(output, canvas, indent, go.name, "row", Texts(go));
                return true;
            }

            var item = go.GetComponent<AirframeItem>();
            if (item != null)
            {
                var snap = go.GetComponentInParent<ScrollSnap>();
                // An airframe counts as in view when the ScrollSnap's active index equals its
                // sibling index.
                bool inView = snap != null && snap.GetActiveItemIndex() == go.transform.GetSiblingIndex();
                Line(output, canvas, indent, go.name, inView ? "airframe, in view" : "airframe", item.frameName);
                // Returning false with the raised indent makes the children print one level below
                // the airframe line.
                indent++;
                return false;
            }

            var radar = go.GetComponent<Radar>();
            if (radar != null)
            {
                // Radar dots are the active children of the radar background.
                int dots = radar.background == null ? 0 : ActiveChildren(radar.background);
                Line(output, canvas, indent, go.name, "radar", dots + (dots == 1 ? " dot" : " dots"));
                return true;
            }

            var effect = go.GetComponent<ItemFlyEffect>();
            if (effect != null)
            {
                int icons = ActiveChildren(go.transform);
                // Nothing is printed while no icons are flying, but the children are still treated
                // as covered.
                if (icons > 0)
                {
                    Line(output, canvas, indent, go.name, "flying", icons + (icons == 1 ? " icon to " : " icons to ") + (effect.destination != null ? effect.destination.name : "?"));
                }
                return true;
            }

            if (go.GetComponent<MobileGamePad>() != null)
            {
                Line(output, canvas, indent, go.name, "joystick", "down, move, up to steer");
                return true;
            }

            if (go.GetComponent<ShootButton>() != null)
            {
                Line(output, canvas, indent, go.name, "shoot button", "down to fire, up to stop");
                return true;
            }

            var health = go.GetComponent<AirplaneHealthBar>();
            if (health != null)
            {
                Line(output, canvas, indent, go.name, "bar", Percent(Width(go), health.maxWidth));
                return true;
            }

            var heat = go.GetComponent<AirplaneHeatBar>();
            if (heat != null)
            {
                string state = heat.shooterController != null && heat.shooterController.IsHeatSleeping ? " overheated" : "";
                Line(output, canvas, indent, go.name, "bar", Percent(Width(go), heat.maxWidth) + state);
                return true;
            }

            // Other bars are matched by name: an Image named with a Bar or Progress suffix is
            // measured against its parent's width. A RankProgress 150 wide in a 300-wide frame
            // prints 50%.
            if ((go.name.EndsWith("Bar") || go.name.EndsWith("Progress")) && go.GetComponent<Image>() != null
                && go.transform.parent is RectTransform parent)
            {
                Line(output, canvas, indent, go.name, "bar", Percent(Width(go), parent.sizeDelta.x));
                return true;
            }

            // Plain text returns false, so the children are still walked.
            string text = TextOf(go);
            if (!string.IsNullOrEmpty(text))
            {
                Line(output, canvas, indent, go.name, null, text);
            }
            return false;
        }

        private static void Line(Output output, string canvas, int indent, string name, string kind, string value)
        {
            // A heading repeats when the walk comes back to a canvas after printing under another.
            if (output.Heading != canvas)
            {
                output.Heading = canvas;
                output.Text.Append('\n').Append('[').Append(canvas).Append(']');
            }
            // Each indent level adds two spaces.
            output.Text.Append('\n').Append(' ', indent * 2).Append(name);
            if (kind != null)
            {
                output.Text.Append(" (").Append(kind).Append(')');
            }
            if (!string.IsNullOrEmpty(value))
            {
                output.Text.Append(": ").Append(value);
            }
        }

        // The visible, non-empty texts below an object, joined.
        private static string Texts(GameObject go)
        {
            // Texts are joined with " | " in depth-first order.
            var texts = new List<string>();
            Collect(go.transform, texts);
            return string.Join(" | ", texts);
        }

        private static void Collect(Transform t, List<string> texts)
        {
            if (!t.gameObject.activeInHierarchy || IsFaded(t.gameObject))
            {
                return;
            }
            string text = TextOf(t.gameObject);
            if (!string.IsNullOrEmpty(text))
            {
                texts.Add(text);
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Collect(t.GetChild(i), texts);
            }
        }

        private static string TextOf(GameObject go)
        {
            // TextMeshPro text is preferred over legacy Text, and a disabled component counts as
            // no text.
            var tmp = go.GetComponent<TMP_Text>();
            if (tmp != null && tmp.enabled)
            {
                return tmp.text;
            }
            var text = go.GetComponent<Text>();
            if (text != null && text.enabled)
            {
                return text.text;
            }
            return null;
        }

        // Faded out: a CanvasGroup on the object at alpha 0.
        private static bool IsFaded(GameObject go)
        {
            var group = go.GetComponent<CanvasGroup>();
            // Only this object's own group is checked, but Walk and Collect call this at every
            // level.
            return group != null && group.alpha <= 0.001f;
        }

        private static int ActiveChildren(Transform t)
        {
            int count = 0;
            for (int i = 0; i < t.childCount; i++)
            {
                // activeSelf is used, so a child counts even when an ancestor is inactive.
                if (t.GetChild(i).gameObject.activeSelf)
                {
                    count++;
                }
            }
            return count;
        }

        private static float Width(GameObject go)
        {
            return ((RectTransform)go.transform).sizeDelta.x;
        }

        private static string Percent(float value, float max)
        {
            // A max of zero or less yields 0%. Otherwise the value is rounded, so 37.4 of 100
            // prints "37%".
            float p = max > 0f ? value / max * 100f : 0f;
            return p.ToString("0", CultureInfo.InvariantCulture) + "%";
        }
    }
}
