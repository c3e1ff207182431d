// Stand-in for the Unity player (the host program): puts the game's start class on a kept GameObject, runs frames,
// and reads typed lines: "click <path>", "press <path>", "release <path>", "drag <path> <dx> <dy>", "type <path> <text>",
// "wait <seconds>", "screen", "where <path>", "quit". A path names objects from a root down; a segment "name[n]" is the
// n-th active child of that name (from 1). Touches are sent as NGUI's UICamera sends them: OnPress(true/false), OnDrag(delta).
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Player
{
    public static int Main(string[] args)
    {
        Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GamePlayer");
        Run(Console.In, Console.Out);
        return 0;
    }

    public static void Run(TextReader input, TextWriter output)
    {
        var client = new GameObject("Client");
        client.AddComponent<Client>();
        RunFrames(1f);
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            string path = arg, rest = "";
            if (command == "drag" || command == "type")
            {
                // The path may hold spaces ("UI Root"): the values are the last words (drag) or all after a path that resolves (type).
                int cut = command == "drag" ? CutFromEnd(arg, 2) : CutAfterPath(arg);
                path = arg.Substring(0, cut).Trim();
                rest = arg.Substring(cut).Trim();
            }
            GameObject target = null;
            if (command == "click" || command == "press" || command == "release" || command == "drag" || command == "type" || command == "where")
            {
                target = Find(path);
                if (target == null)
                {
                    output.WriteLine("no active object " + path);
                    continue;
                }
            }
            switch (command)
            {
                case "click":
                    Click(target);
                    RunFrames(0.5f);
                    break;
                case "press":
                    Press(target, true);
                    RunFrames(0.1f);
                    break;
                case "release":
                    Press(target, false);
                    RunFrames(0.1f);
                    break;
                case "drag":
                    string[] d = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    Drag(target, new Vector2(float.Parse(d[0], CultureInfo.InvariantCulture), float.Parse(d[1], CultureInfo.InvariantCulture)));
                    RunFrames(0.5f);
                    break;
                case "type":
                    Type(target, rest);
                    RunFrames(0.1f);
                    break;
                case "wait":
                    RunFrames(float.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "screen":
                    PrintScreen(output);
                    break;
                case "where":
                    Where(target, output);
                    break;
                case "quit":
                    return;
                case "":
                    break;
                default:
                    output.WriteLine("commands: click <path>, press <path>, release <path>, drag <path> <dx> <dy>, type <path> <text>, wait <seconds>, screen, where <path>, quit");
                    break;
            }
        }
    }

    static int CutFromEnd(string arg, int words)
    {
        int cut = arg.Length;
        for (int i = 0; i < words && cut > 0; i++)
        {
            cut = arg.TrimEnd().Length;
            cut = arg.LastIndexOf(' ', Math.Max(0, cut - 1));
            if (cut < 0) return 0;
            arg = arg.Substring(0, cut);
        }
        return cut;
    }

    static int CutAfterPath(string arg)
    {
        for (int cut = arg.IndexOf(' '); cut >= 0; cut = arg.IndexOf(' ', cut + 1))
            if (Find(arg.Substring(0, cut)) != null) return cut;
        return arg.Length;
    }

    // The active object at a hierarchy path: from an active root down through active children; "name[n]" takes the
    // n-th active child of that name (from 1), a plain name the first. A single name is looked for anywhere.
    public static GameObject Find(string path)
    {
        string[] parts = path.Trim('/').Split('/');
        if (parts.Length == 1 && !parts[0].EndsWith("]")) return GameObject.Find(parts[0]);
        foreach (GameObject root in Engine.ActiveRoots())
        {
            Transform t = Step(new[] { root.transform }, parts[0]);
            for (int i = 1; i < parts.Length && t != null; i++)
            {
                var children = new System.Collections.Generic.List<Transform>();
                foreach (Transform c in t) children.Add(c);
                t = Step(children, parts[i]);
            }
            if (t != null) return t.gameObject;
        }
        return null;
    }

    static Transform Step(System.Collections.Generic.IEnumerable<Transform> candidates, string part)
    {
        int n = 1;
        int open = part.LastIndexOf('[');
        if (part.EndsWith("]") && open > 0 && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out n))
            part = part.Substring(0, open);
        foreach (Transform c in candidates)
            if (c.gameObject.activeSelf && c.name == part && --n == 0) return c;
        return null;
    }

    public static void Click(GameObject target) { target.SendMessage("OnClick"); }

    public static void Press(GameObject target, bool pressed) { target.SendMessage("OnPress", pressed); }

    // A drag as NGUI sends it: pressed, moved by the delta, released.
    public static void Drag(GameObject target, Vector2 delta)
    {
        target.SendMessage("OnPress", true);
        target.SendMessage("OnDrag", delta);
        Engine.Tick();
        target.SendMessage("OnPress", false);
    }

    // Fills an input as typing does: its text becomes the value.
    public static void Type(GameObject target, string text)
    {
        UIInput input = target.GetComponent<UIInput>();
        if (input != null) input.value = text;
    }

    // Frames at the game's pace, so that the server's replies arrive as they would in play.
    static void RunFrames(float seconds)
    {
        for (float t = 0; t < seconds; t += Time.fixedStep)
        {
            Engine.Tick();
            Thread.Sleep((int)(Time.fixedStep * 1000));
        }
    }

    // An object's world position and facing (degrees from +z toward +x, as the move stick turns it), to walk to it.
    public static void Where(GameObject target, TextWriter output)
    {
        Vector3 p = target.transform.position;
        output.WriteLine(string.Format(CultureInfo.InvariantCulture, "position ({0:0.##}, {1:0.##}, {2:0.##}) facing {3:0.#}", p.x, p.y, p.z, target.transform.eulerAngles.y));
    }

    // The active hierarchy, one object a line, indented by depth, with each label's text.
    public static void PrintScreen(TextWriter output)
    {
        foreach (GameObject root in Engine.ActiveRoots()) Print(root.transform, 0, output);
    }

    static void Print(Transform t, int depth, TextWriter output)
    {
        if (!t.gameObject.activeSelf) return;
        UILabel label = t.GetComponent<UILabel>();
        output.WriteLine(new string(' ', depth * 2) + t.name + (label != null ? ": " + label.text : ""));
        foreach (Transform child in t) Print(child, depth + 1, output);
    }
}
