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
    //   tap PATH | type PATH TEXT | wait SECONDS | show [PATH] | quit
    public static class Program
    {
        const float FramesAfterCommand = 0.5f;

        public static void Main()
        {
            Game.Register();
            SceneManager.LoadScene(0);
            Engine.Run(FramesAfterCommand);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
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
            var parts = line.Split(new[] { ' ' }, 2);
            var arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "quit":
                    return false;
                case "wait":
                    float seconds;
                    if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    {
                        Console.WriteLine("wait needs seconds");
                        return true;
                    }
                    Engine.Run(seconds);
                    return true;
                case "tap":
                    var go = Find(arg);
                    if (go == null)
                        Console.WriteLine("not found: " + arg);
                    else
                        Engine.Tap(go);
                    break;
                case "type":
                    var sp = arg.IndexOf(' ');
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

        // PATH is the hierarchy path from the root object, e.g. Canvas/FightWindow/ItemRoot.
        static GameObject Find(string path)
        {
            var names = path.Split('/');
            Transform cur = null;
            foreach (var root in Roots())
            {
                if (Same(root.name, names[0]) && (cur == null || !cur.gameObject.activeSelf))
                    cur = root.transform;
            }
            for (int i = 1; i < names.Length && cur != null; i++)
            {
                Transform next = null;
                for (int c = 0; c < cur.childCount; c++)
                {
                    var child = cur.GetChild(c);
                    if (Same(child.name, names[i]) && (next == null || !next.gameObject.activeSelf))
                        next = child;
                }
                cur = next;
            }
            return cur == null ? null : cur.gameObject;
        }

        static bool Same(string name, string wanted)
        {
            return name == wanted || name == wanted + "(Clone)";
        }

        // Active objects, one a line, indented, with their texts and sprites.
        static void Show(Transform t, int depth)
        {
            if (!t.gameObject.activeSelf)
                return;
            var sb = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
            var text = t.GetComponent<Text>();
            if (text != null && text.enabled)
                sb.Append(" \"").Append((text.text ?? "").Replace("\n", "\\n")).Append('"');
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
