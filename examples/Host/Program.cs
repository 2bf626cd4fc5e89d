/*
 * Drives the player from standard input: Main registers everything, loads scene 0 and runs the
 * opening frames, then passes each command line to Run. Run either sets state directly (skip,
 * typed text) or acts through Engine, and after tap and type it lets FramesAfterCommand run so
 * their effects appear before the next line is read. Find resolves slash paths through the active
 * scene's root objects, with Pick choosing among same-named siblings. Show prints the active
 * hierarchy using the same name#k form.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    // The Unity player's part: registers scenes and prefabs, loads scene 0, then runs frames
    // between commands read from standard input, one a line:
    //   tap PATH | type PATH TEXT | wait SECONDS | show [PATH] | skip | quit
    public static class Program
    {
        /// <summary>
        /// Passed to Engine.Run just as wait passes its seconds; this much runs at start-up and
        /// after each tap or type.
        /// </summary>
        const float FramesAfterCommand = 0.5f;
        /// <summary>
        /// Set from Application.quitting; the read loop checks it before reading each line.
        /// </summary>
        static bool quit;

        public static void Main()
        {
            // Application.Quit (declining the agreement) ends the player.
            Application.quitting += () => quit = true;
            Game.Register();
            SceneManager.LoadScene(0);
            // Lets the loaded scene start before the first command is read.
            Engine.Run(FramesAfterCommand);
            string line;
            // Stops on quit, at end of input (ReadLine returns null), or when Run returns false.
            while (!quit && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and lines starting with # are skipped without an echo; every other
                // line is echoed after "==" before it runs.
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                Console.WriteLine("== " + line);
                if (!Run(line))
                    break;
            }
        }

        // Runs one command; false on quit.
        static bool Run(string line)
        {
            // Split into at most two parts, so the argument keeps its spaces: "type
            // Canvas/X/inputTxt hello world" gives the command "type" and the argument
            // "Canvas/X/inputTxt hello world".
            var parts = line.Split(new[] { ' ' }, 2);
            var arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "quit":
                    return false;
                case "skip":
                    // Only sets Engine's flag; no frames run until a later command.
                    Engine.CloseNextVideoEarly = true;
                    return true;
                case "wait":
                    float seconds;
                    if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    {
                        Console.WriteLine("wait needs seconds");
                        return true;
                    }
                    // Runs the requested time instead of FramesAfterCommand; an argument that does
                    // not parse runs no frames.
                    Engine.Run(seconds);
                    return true;
                case "tap":
                    var go = Find(arg);
                    if (go == null)
                        Console.WriteLine("not found: " + arg);
                    else
                        Engine.Tap(go);
                    // break rather than return falls through to the frames run after the switch,
                    // even when the object was not found.
                    break;
                case "type":
                    var sp = arg.IndexOf(' ');
                    // The path ends at the first space, so it cannot contain spaces; with nothing
                    // after it the field is cleared.
                    var path = sp < 0 ? arg : arg.Substring(0, sp);
                    var field = Find(path);
                    var input = field == null ? null : field.GetComponent<InputField>();
                    if (input == null)
                        Console.WriteLine("no input field: " + path);
                    else
                        input.text = sp < 0 ? "" : arg.Substring(sp + 1);
                    break;
                case "show":
                    if (arg.Length == 0)
                    {
                        foreach (var root in Roots())
                            Show(root.transform, 0);
                    }
                    else
                    {
                        var target = Find(arg);
                        if (target == null)
                            Console.WriteLine("not found: " + arg);
                        else
                            Show(target.transform, 0);
                    }
                    // show only prints; no frames run afterwards.
                    return true;
                default:
                    Console.WriteLine("unknown command: " + parts[0]);
                    return true;
            }
            Engine.Run(FramesAfterCommand);
            return true;
        }

        static IEnumerable<GameObject> Roots()
        {
            return SceneManager.GetActiveScene().GetRootGameObjects();
        }

        // PATH is the hierarchy path from the root object, e.g. Canvas/FightWindow/ItemRoot; a part
        // "name#k" is the k-th (from 0) of several siblings with that name.
        static GameObject Find(string path)
        {
            var names = path.Split('/');
            var roots = new List<Transform>();
            foreach (var root in Roots())
                roots.Add(root.transform);
            // The first part is matched only among the roots; each later part is matched among the
            // direct children of the previous match, stopping at the first miss.
            var cur = Pick(roots, names[0]);
            for (int i = 1; i < names.Length && cur != null; i++)
            {
                var children = new List<Transform>();
                for (int c = 0; c < cur.childCount; c++)
                    children.Add(cur.GetChild(c));
                cur = Pick(children, names[i]);
            }
            return cur == null ? null : cur.gameObject;
        }

        // Without "#k", the first active one of that name, else the first.
        static Transform Pick(List<Transform> list, string part)
        {
            int k = -1;
            var hash = part.LastIndexOf('#');
            // hash > 0 keeps a name that starts with # whole, and LastIndexOf splits at the last
            // #, so "a#b#2" means the third sibling named "a#b".
            if (hash > 0 && int.TryParse(part.Substring(hash + 1), out k))
                part = part.Substring(0, hash);
            // Unity names instantiated copies with a "(Clone)" suffix, so "Coin" also matches
            // "Coin(Clone)".
            var same = list.FindAll(t => t.name == part || t.name == part + "(Clone)");
            if (k >= 0)
                return k < same.Count ? same[k] : null;
            var active = same.Find(t => t.gameObject.activeSelf);
            return active != null ? active : same.Count > 0 ? same[0] : null;
        }

        // Active objects, one a line, indented: name (#k when siblings share it), local position
        // when not zero, Text and InputField texts, Image sprite names, buttons.
        static void Show(Transform t, int depth)
        {
            // An inactive object and its whole subtree are left out.
            if (!t.gameObject.activeSelf)
                return;
            var sb = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
            var parent = t.parent;
            if (parent != null)
            {
                int index = 0, count = 0;
                for (int i = 0; i < parent.childCount; i++)
                {
                    if (parent.GetChild(i).name != t.name)
                        continue;
                    if (parent.GetChild(i) == t)
                        index = count;
                    count++;
                }
                // With three siblings named point, the third prints as point#2; a name used only
                // once gets no suffix.
                if (count > 1)
                    sb.Append('#').Append(index);
            }
            var pos = t.localPosition;
            if (pos != Vector3.zero)
                sb.Append(" @").Append(Mathf.RoundToInt(pos.x)).Append(',').Append(Mathf.RoundToInt(pos.y));
            var text = t.GetComponent<Text>();
            if (text != null && text.enabled)
                sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
            var input = t.GetComponent<InputField>();
            if (input != null)
                sb.Append(" input:\"").Append(input.text).Append('"');
            var image = t.GetComponent<Image>();
            if (image != null && image.enabled && image.sprite != null)
                sb.Append(" [").Append(image.sprite.name).Append(']');
            if (t.GetComponent<Button>() != null)
                sb.Append(" (button)");
            Console.WriteLine(sb.ToString());
            for (int i = 0; i < t.childCount; i++)
                Show(t.GetChild(i), depth + 1);
        }
    }
}
