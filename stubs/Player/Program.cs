// Stand-in for the Unity player (the host program): puts the game's start class on a kept GameObject, runs frames,
// and reads typed lines: "click <hierarchy path>", "wait <seconds>", "screen", "quit".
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
            switch (command)
            {
                case "click":
                    GameObject target = GameObject.Find(arg);
                    if (target == null)
                    {
                        output.WriteLine("no active object " + arg);
                        break;
                    }
                    target.SendMessage("OnClick");
                    RunFrames(0.5f);
                    break;
                case "wait":
                    RunFrames(float.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "screen":
                    PrintScreen(output);
                    break;
                case "quit":
                    return;
                case "":
                    break;
                default:
                    output.WriteLine("commands: click <path>, wait <seconds>, screen, quit");
                    break;
            }
        }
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
