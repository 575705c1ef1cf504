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
                if (!Click(Find(NextWord(ref rest)))) output.WriteLine("error: nothing there takes a click");
                break;
            case "type":
                var field = Find(NextWord(ref rest)).GetComponent<InputField>();
                if (field == null) throw new ArgumentException("no InputField there");
                field.text = rest;
                field.onEndEdit.Invoke(rest);
                Player.Step();
                break;
            case "drag":
                string first = NextWord(ref rest);
                bool fromPoint = float.TryParse(first, NumberStyles.Float, CultureInfo.InvariantCulture, out float fromX);
                var dragged = fromPoint ? null : Find(first);
                Vector2 from = fromPoint ? new Vector2(fromX, Number(NextWord(ref rest))) : (Vector2)dragged.transform.position;
                var to = new Vector2(Number(NextWord(ref rest)), Number(NextWord(ref rest)));
                if (dragged != null && dragged.transform is RectTransform)
                    PointerInput.Drag(dragged, from, Camera.main != null ? (Vector2)Camera.main.WorldToScreenPoint(to) : to);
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

    /// <summary>A tap as a finger makes it: the press shows in one frame, the release and the click in
    /// the next.</summary>
    public static bool Click(GameObject target)
    {
        if (target.activeInHierarchy) Input.SetMouse(target.transform.position, true);
        Player.Step();
        bool taken = PointerInput.Click(target);
        Player.Step();
        return taken;
    }

    /// <summary>Runs frames for that much game time; while one of the game's web requests (the server
    /// time) is out, no faster than real time, since it answers in real time.</summary>
    public static void Wait(float seconds)
    {
        int frames = (int)Math.Ceiling(seconds / Player.FrameTime - 1e-4);
        for (int i = 1; i <= frames && !Player.HasQuit; i++)
        {
            if (WWW.InFlight > 0) System.Threading.Thread.Sleep((int)(Player.FrameTime * 1000));
            Player.Step();
        }
    }

    /// <summary>The active object at a hierarchy path ("A/B/C" from a root), or at the end of one (a unique
    /// name or partial path among the active objects). "Name#2" is the second of the siblings so named.</summary>
    public static GameObject Find(string path)
    {
        var segments = path.Split('/');
        var found = UnityEngine.Object.FindObjectsOfType<GameObject>()
            .Select(go => (go, top: Top(go.transform, segments, segments.Length - 1))).Where(m => m.top != null).ToList();
        var exact = found.Where(m => m.top.parent == null).ToList();
        if (found.Count == 1 || exact.Count == 1) return found.Count == 1 ? found[0].go : exact[0].go;
        throw new ArgumentException(found.Count == 0 ? "no active object at " + path
            : path + " names " + found.Count + " active objects: " + string.Join(", ", found.Select(m => PathOf(m.go.transform))));
    }

    // The transform matching the first segment when t and its parents match segments[0..i], else null.
    static Transform Top(Transform t, string[] segments, int i)
    {
        string name = segments[i];
        int hash = name.LastIndexOf('#');
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int nth))
        {
            name = name.Substring(0, hash);
            if (t.parent == null || t.name != name) return null;
            int seen = 0;
            for (int c = 0; c < t.parent.childCount && t.parent.GetChild(c) != t; c++)
                if (t.parent.GetChild(c).name == name) seen++;
            if (seen + 1 != nth) return null;
        }
        else if (t.name != name) return null;
        if (i == 0) return t;
        return t.parent == null ? null : Top(t.parent, segments, i - 1);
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

    // One line per active object that shows something (a text, a sprite, a button, a field, a toggle, a
    // slider) or has a child that does, indented by depth; world objects with their position.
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
            if ((c is Behaviour b && !b.enabled) || (c is Renderer r && !r.enabled)) continue;
            if (c is Text text && text.color.a > 0 && text.text.Length > 0) parts.Add("\"" + text.text.Replace("\n", "\\n") + "\"");
            else if (c is Image image && image.sprite != null) parts.Add("[" + image.sprite.name + "]");
            else if (c is InputField input) parts.Add("<input \"" + input.text + "\">");
            else if (c is Button) parts.Add("<button>");
            else if (c is Toggle toggle) parts.Add(toggle.isOn ? "<toggle on>" : "<toggle off>");
            else if (c is Slider slider) parts.Add("<slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture) + "/" + slider.maxValue.ToString("0.##", CultureInfo.InvariantCulture) + ">");
            else if (c is SpriteRenderer sprite && sprite.sprite != null) parts.Add("[" + sprite.sprite.name + "]");
        }
        // World objects (tiles, units, platforms) show where they stand, for `touch` and `drag`.
        if (parts.Count > 0 && !(go.transform is RectTransform))
            parts.Add(string.Format(CultureInfo.InvariantCulture, "@({0:0.##}, {1:0.##})", go.transform.position.x, go.transform.position.y));
        return parts.Count == 0 ? "" : " " + string.Join(" ", parts);
    }
}
