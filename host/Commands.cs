// The command script of the start (DESIGN.md, "The start"): one command a line from a reader, each echoed
// as "> command" so the output reads as a transcript with the game's Debug output between the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Commands
{
    public static void Run(TextReader input, TextWriter output)
    {
        string line;
        while (!Player.HasQuit && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            output.WriteLine("> " + line);
            try
            {
                Execute(line, output);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException)
            {
                output.WriteLine("error: " + e.Message);
            }
            catch (Exception e)
            {
                Debug.LogException(e); // an exception in the game's handler is logged, as Unity does, and the script goes on
            }
        }
    }

    static void Execute(string line, TextWriter output)
    {
        string rest = line;
        string command = NextWord(ref rest);
        switch (command)
        {
            case "wait":
                Wait(Number(NextWord(ref rest)));
                break;
            case "click":
                if (!PointerInput.Click(Find(NextWord(ref rest)))) output.WriteLine("error: nothing there takes a click");
                Player.Step();
                break;
            case "type":
                var field = Find(NextWord(ref rest)).GetComponent<InputField>();
                if (field == null) throw new ArgumentException("no InputField there");
                field.text = rest;
                field.onEndEdit.Invoke(rest);
                Player.Step();
                break;
            case "drag":
                var dragged = Find(NextWord(ref rest));
                var to = new Vector2(Number(NextWord(ref rest)), Number(NextWord(ref rest)));
                Vector2 from = dragged.transform.position;
                if (dragged.transform is RectTransform) PointerInput.Drag(dragged, from, to);
                else
                {
                    MouseEvents.Down(from);
                    for (int i = 1; i <= 4; i++)
                    {
                        Player.Step();
                        MouseEvents.Move(Vector2.Lerp(from, to, i / 4f));
                    }
                    MouseEvents.Up(to);
                }
                Player.Step();
                break;
            case "touch":
                var point = new Vector2(Number(NextWord(ref rest)), Number(NextWord(ref rest)));
                MouseEvents.Down(point);
                Player.Step();
                MouseEvents.Up(point);
                Player.Step();
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), NextWord(ref rest), true));
                Player.Step();
                break;
            case "screen":
                var lines = new List<string>();
                foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>())
                    if (go.transform.parent == null) Show(go.transform, 0, lines);
                foreach (var shown in lines) output.WriteLine(shown);
                break;
            case "quit":
                Player.Quit();
                break;
            default:
                throw new ArgumentException("unknown command " + command);
        }
    }

    /// <summary>Runs frames for that much game time, no faster than real time, as the player does: the
    /// game's web requests (the server time) answer in real time.</summary>
    public static void Wait(float seconds)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        int frames = (int)Math.Ceiling(seconds / Player.FrameTime - 1e-4);
        for (int i = 1; i <= frames && !Player.HasQuit; i++)
        {
            Player.Step();
            int ahead = (int)(i * Player.FrameTime * 1000 - clock.ElapsedMilliseconds);
            if (ahead > 0) System.Threading.Thread.Sleep(ahead);
        }
    }

    /// <summary>The active object at a hierarchy path ("A/B/C" from a root), or at the end of one (a unique
    /// name or partial path among the active objects).</summary>
    public static GameObject Find(string path)
    {
        var found = UnityEngine.Object.FindObjectsOfType<GameObject>()
            .Where(go => PathOf(go.transform) == path || PathOf(go.transform).EndsWith("/" + path)).ToList();
        var exact = found.Where(go => PathOf(go.transform) == path).ToList();
        if (found.Count == 1 || exact.Count == 1) return found.Count == 1 ? found[0] : exact[0];
        throw new ArgumentException(found.Count == 0 ? "no active object at " + path
            : path + " names " + found.Count + " active objects: " + string.Join(", ", found.Select(go => PathOf(go.transform))));
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    // The next word of the line; a word in double quotes may hold spaces.
    static string NextWord(ref string rest)
    {
        rest = rest.TrimStart();
        if (rest.Length == 0) throw new ArgumentException("missing argument");
        bool quoted = rest[0] == '"';
        int end = quoted ? rest.IndexOf('"', 1) : rest.IndexOf(' ');
        if (end < 0) end = rest.Length;
        string word = quoted ? rest.Substring(1, end - 1) : rest.Substring(0, end);
        rest = end < rest.Length ? rest.Substring(end + 1).TrimStart() : "";
        return word;
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // One line per active object that shows something (a text, an image's sprite, a button, a field, a
    // toggle) or has a child that does, indented by depth.
    static bool Show(Transform t, int depth, List<string> lines)
    {
        int at = lines.Count;
        lines.Add(null);
        bool childShown = false;
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeInHierarchy) childShown |= Show(t.GetChild(i), depth + 1, lines);
        string shows = Describe(t.gameObject);
        if (shows.Length == 0 && !childShown)
        {
            lines.RemoveAt(at);
            return false;
        }
        lines[at] = new string(' ', depth * 2) + t.name + shows;
        return true;
    }

    static string Describe(GameObject go)
    {
        var parts = new List<string>();
        foreach (var c in go.GetComponents<Component>())
        {
            if (c is Behaviour b && !b.enabled) continue;
            if (c is Text text && text.color.a > 0 && text.text.Length > 0) parts.Add("\"" + text.text.Replace("\n", "\\n") + "\"");
            else if (c is Image image && image.sprite != null) parts.Add("[" + image.sprite.name + "]");
            else if (c is InputField input) parts.Add("<input \"" + input.text + "\">");
            else if (c is Button) parts.Add("<button>");
            else if (c is Toggle toggle) parts.Add(toggle.isOn ? "<toggle on>" : "<toggle off>");
        }
        return parts.Count == 0 ? "" : " " + string.Join(" ", parts);
    }
}
