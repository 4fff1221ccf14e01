/*
 * Drives a running scene from text commands, one per line. Execute splits a line into a verb and
 * its argument text. It then advances the Engine by frames or seconds, feeds buttons and axes to
 * CrossPlatformInputManager, presses keys, clicks or touches UI objects found by name, or prints
 * the visible UI tree. Each input action is followed by at least one Engine frame. The parse
 * helpers read numbers in the invariant culture and take the last word as the value, so object
 * names may contain spaces.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace Example
{
    // The host's keyboard, mouse and touch screen: one typed command a line.
    public static class Host
    {
        public const string Help = "frames N | wait SECONDS | press BUTTON | axis NAME VALUE | key KEYCODE | click NAME | touch NAME SECONDS | screen";

        /// <summary>
        /// Blank lines and lines starting with "#" are ignored. The verb is the text before the
        /// first space, so "touch Jump Button 0.5" gives the verb "touch" and the rest "Jump Button
        /// 0.5". A malformed number or key name makes int.Parse, float.Parse or Enum.Parse throw
        /// out of Execute, while an unknown verb only prints Help.
        /// </summary>
        public static void Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                return;
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (verb)
            {
                case "frames":
                    Engine.Frames(int.Parse(rest));
                    break;
                case "wait":
                    Engine.Seconds(Number(rest));
                    break;
                case "press":
                    Press(rest);
                    break;
                case "axis":
                    // Head and Tail split at the last space, so "axis Horizontal 1" sets
                    // Horizontal to 1. A rest with no space makes Tail return the whole text,
                    // which Number then fails to parse.
                    CrossPlatformInputManager.SetAxis(Name(Head(rest)), Number(Tail(rest)));
                    break;
                case "key":
                    // The key name must match a KeyCode member exactly, and one frame runs after
                    // the press.
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest));
                    Engine.Frame();
                    break;
                case "click":
                    Click(Name(rest));
                    break;
                case "touch":
                    Touch(Name(Head(rest)), Number(Tail(rest)));
                    break;
                case "screen":
                    Debug.Flush();
                    Console.Write(Screen());
                    break;
                default:
                    Console.WriteLine("unknown command: " + line + "\n" + Help);
                    break;
            }
        }

        // A button held down for one frame.
        public static void Press(string button)
        {
            // The second frame lets the release take effect before the next command.
            CrossPlatformInputManager.SetButtonDown(button);
            Engine.Frame();
            CrossPlatformInputManager.SetButtonUp(button);
            Engine.Frame();
        }

        /// <summary>
        /// GameObject.Find only sees active objects, so buttons on a hidden panel report "no button
        /// on screen". The button must also be active and enabled. onClick is invoked directly,
        /// with no pointer events, and one frame then runs.
        /// </summary>
        public static void Click(string name)
        {
            GameObject go = GameObject.Find(name);
            Button b = go == null ? null : go.GetComponent<Button>();
            if (b == null || !b.isActiveAndEnabled)
            {
                Console.WriteLine("no button on screen: " + name);
                return;
            }
            b.onClick.Invoke();
            Engine.Frame();
        }

        /// <summary>
        /// Sends pointer-down, waits the given seconds through Engine.Seconds, then sends
        /// pointer-up. ExecuteEvents.Execute reaches only handlers on that exact object, and the
        /// same event data is used for both calls.
        /// </summary>
        public static void Touch(string name, float seconds)
        {
            GameObject go = GameObject.Find(name);
            if (go == null)
            {
                Console.WriteLine("nothing on screen: " + name);
                return;
            }
            PointerEventData data = new PointerEventData();
            ExecuteEvents.Execute<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown((PointerEventData)d));
            Engine.Seconds(seconds);
            ExecuteEvents.Execute<IPointerUpHandler>(go, data, (h, d) => h.OnPointerUp((PointerEventData)d));
            Engine.Frame();
        }

        // Each active panel, text and bar on the canvases, with its fill.
        public static string Screen()
        {
            // Only enabled root canvases are walked, each depth first.
            StringBuilder sb = new StringBuilder("--- " + SceneManager.GetActiveScene().name + " ---\n");
            foreach (Canvas c in UnityEngine.Object.FindObjectsOfType<Canvas>())
                if (c.transform.parent == null && c.enabled)
                    Describe(c.transform, 0, sb);
            return sb.ToString();
        }

        /// <summary>
        /// An inactive object ends the walk for its whole subtree. An enabled, non-empty Text is
        /// written quoted. Otherwise an enabled Image is written with its sprite name in brackets,
        /// plus its fill when below 1 or when there is no sprite, so a bar made by Kit.Img shows
        /// fill 1.00. Otherwise a bare name is written for a container with children and neither
        /// component. Objects that print no line still have their children walked, indented two
        /// spaces per depth.
        /// </summary>
        static void Describe(Transform t, int depth, StringBuilder sb)
        {
            if (!t.gameObject.activeSelf)
                return;
            Text text = t.GetComponent<Text>();
            Image img = t.GetComponent<Image>();
            string what = null;
            if (text != null && text.enabled && text.text.Length > 0)
                what = "\"" + text.text + "\"";
            else if (img != null && img.enabled)
                what = (img.sprite != null ? "[" + img.sprite.name + "]" : "") + (img.fillAmount < 1 || img.sprite == null ? " fill " + img.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "");
            else if (t.childCount > 0 && text == null && img == null)
                what = "";
            if (what != null)
                sb.Append(new string(' ', depth * 2)).Append(t.gameObject.name).Append(what.Length > 0 ? ": " + what : "").Append('\n');
            for (int i = 0; i < t.childCount; i++)
                Describe(t.GetChild(i), depth + 1, sb);
        }

        static float Number(string s)
        {
            // The invariant culture makes "0.5" parse the same in any locale.
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        static string Head(string s)
        {
            int i = s.LastIndexOf(' ');
            return i < 0 ? s : s.Substring(0, i);
        }

        static string Tail(string s)
        {
            return s.Substring(s.LastIndexOf(' ') + 1);
        }

        static string Name(string s)
        {
            // Strips surrounding spaces and quotes, so a quoted and an unquoted name find the same
            // object.
            return s.Trim().Trim('"');
        }
    }
}
