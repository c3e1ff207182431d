// Stand-in for the Unity player (the host program): puts the game's start class on a kept GameObject, runs frames,
// and reads typed lines: "click <hierarchy path>", "wait <seconds>", "screen", "quit".
using System;
using System.Globalization;
using System.IO;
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
        Engine.Run(1f);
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
                    Engine.Run(0.5f);
                    break;
                case "wait":
                    Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "screen":
                    foreach (GameObject root in Engine.ActiveRoots()) Print(root.transform, 0, output);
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

    static void Print(Transform t, int depth, TextWriter output)
    {
        if (!t.gameObject.activeSelf) return;
        UILabel label = t.GetComponent<UILabel>();
        output.WriteLine(new string(' ', depth * 2) + t.name + (label != null ? ": " + label.text : ""));
        foreach (Transform child in t) Print(child, depth + 1, output);
    }
}
