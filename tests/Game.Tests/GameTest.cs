using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: the engine stand-in and the game's singletons are one static world, so each test starts them
/// afresh over its own PlayerPrefs folder; StartGame does what the Player does.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    protected GameServer server;

    protected GameTest()
    {
        ResetWorld();
        ChannelSdk.Payment.AnswerPaid(false);
        Application.persistentDataPath = dataDir;
    }

    static Dictionary<FieldInfo, object> initialStatics;

    // As a new process would have it: the engine emptied and every static of the game's classes back to its first
    // value (collections emptied, objects made anew).
    static void ResetWorld()
    {
        Engine.Reset();
        if (initialStatics == null)
        {
            initialStatics = new Dictionary<FieldInfo, object>();
            foreach (Type type in typeof(Client).Assembly.GetTypes())
            {
                if (type.IsGenericTypeDefinition) continue;
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral) initialStatics[f] = f.GetValue(null);
            }
        }
        foreach (KeyValuePair<FieldInfo, object> pair in initialStatics)
        {
            FieldInfo f = pair.Key;
            object first = pair.Value, now = f.GetValue(null);
            MethodInfo clear = now is IEnumerable && !(now is string) ? now.GetType().GetMethod("Clear", System.Type.EmptyTypes) : null;
            if (first != null && clear != null) clear.Invoke(now, null);
            else if (f.IsInitOnly) continue;
            else if (first == null || first is Delegate || first is string || first.GetType().IsValueType) f.SetValue(null, first);
            else f.SetValue(null, Activator.CreateInstance(first.GetType(), true));
        }
    }

    // The server over its data, or over the data as edit leaves it (a later day of its events, say).
    protected void StartServer(Func<string, string> edit = null)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string data = Path.Combine(AppContext.BaseDirectory, "ServerData.json");
        if (edit != null)
        {
            string copy = Path.GetTempFileName();
            File.WriteAllText(copy, edit(File.ReadAllText(data)));
            data = copy;
        }
        server = new GameServer(data);
        if (edit != null) File.Delete(data);
        server.Start(port);
    }

    // Starts the game as the Player does: the start class on a kept object, frames until it has loaded the hall,
    // then a second of frames.
    protected void StartGame()
    {
        ResetWorld();
        if (server != null) Net.HttpHelper.HH.Url = "http://127.0.0.1:" + server.Port + "/";
        new GameObject("Client").AddComponent<Client>();
        // The start loads the hall once the server has answered its event list.
        RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().isLoaded);
        Run(1f);
    }

    // Main menu → story screen → the level's button → its preparation screen's start, then frames until the battle
    // screen shows the hero's weapon.
    protected static void EnterStoryLevel(int levelId)
    {
        Click("Client/UI Root/MainMenu/Container/btn_story");
        Click("Client/UI Root/StoryLevel/Grid/" + levelId);
        Click("Client/UI Root/StoryCommon/btnStart");
        PlayUntil(() => GameObject.Find("Client/UI Root/Battle/weapon") != null);
    }

    protected static void Run(float seconds) { Engine.Run(seconds); }

    // Runs frames until the condition holds, giving the server's replies time to arrive.
    protected static void RunUntil(Func<bool> condition, float maxSeconds = 10f)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(maxSeconds);
        while (!condition())
        {
            Assert.True(DateTime.UtcNow < end, "timed out");
            Engine.Tick();
            Thread.Sleep(2);
        }
    }

    // Frames until the condition holds, within maxSeconds of game time (a fight, with no server reply to wait for).
    protected static void PlayUntil(Func<bool> condition, float maxSeconds = 60f)
    {
        for (float t = 0; !condition(); t += Time.fixedStep)
        {
            Assert.True(t < maxSeconds, "timed out");
            Engine.Tick();
        }
    }

    // Touches as the Player sends them, at a path the Player resolves ("name[n]" the n-th active child of that name).
    protected static GameObject Touched(string path)
    {
        GameObject target = Player.Find(path);
        Assert.True(target != null, "no active object " + path);
        return target;
    }

    protected static void Click(string path)
    {
        Player.Click(Touched(path));
        Run(0.5f);
    }

    protected static void Press(string path) { Player.Press(Touched(path), true); }

    protected static void Release(string path) { Player.Press(Touched(path), false); }

    protected static void Drag(string path, float dx, float dy)
    {
        Player.Drag(Touched(path), new Vector2(dx, dy));
        Run(0.5f);
    }

    // Turns the hero onto a point and walks him there with one drag of the move stick, as a player does from `where`.
    protected static void WalkTo(Vector3 to)
    {
        Transform hero = LevelSys.Instance.GetHero().Transform;
        Vector3 d = to - hero.position;
        float turn = Mathf.Repeat(Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg - hero.eulerAngles.y + 180f, 360f) - 180f;
        Drag("Client/UI Root/Battle/RockerMove", turn / PlayerControlsMobile.TurnPerPixel, new Vector2(d.x, d.z).magnitude / PlayerControlsMobile.WalkPerPixel);
    }

    protected static void Type(string path, string text) { Player.Type(Touched(path), text); }

    // What the game logs to the error stream while the action runs: an exception that a frame meets is logged there and
    // the frame goes on, as in Unity.
    protected static string Faults(Action action)
    {
        TextWriter stderr = Console.Error;
        var faults = new StringWriter();
        Console.SetError(faults);
        try { action(); }
        finally { Console.SetError(stderr); }
        return faults.ToString();
    }

    protected static string Screen()
    {
        var output = new StringWriter();
        Player.PrintScreen(output);
        return output.ToString().Replace("\r", "");
    }

    // A save as the player would have left it: the story won up to 2-5 (every mode open), a name picked, the PVP and
    // escape tutorials played.
    protected static void SavedPastTheStory()
    {
        var levels = new List<int>();
        for (int chapter = 1; chapter <= 2; chapter++)
            for (int n = 1; n <= 5; n++) levels.Add(110000 + chapter * 100 + n);
        PlayerPrefs.SetString("TFire_LevelPattern", string.Join(",", levels));
        PlayerPrefs.SetString("TFire_NickName", GameServer.PlayerName);
        PlayerPrefs.SetString("TFire_PVPGuide", "false");
        PlayerPrefs.SetString("TFire_EscapeGuide", "false");
    }

    // A melee-type match fought to its clearance: the hero turns onto the bots on his right, then, while any is left
    // there, onto those on his left.
    protected static void FightToTheMeleeClearance()
    {
        Func<bool> over = () => GameObject.Find("Client/UI Root/MeleeClearance") != null;
        Drag("Client/UI Root/Battle/RockerMove", 180, 0);
        PlayUntil(() => over() || LevelSys.Instance.GetAllAliveNPC().TrueForAll(bot => bot.Position.x < 0), 300f);
        if (!over()) Drag("Client/UI Root/Battle/RockerMove", -360, 0);
        PlayUntil(over, 300f);
    }

    // From the main menu to a mode's lobby (its panel: ECSInfo, RobotInfo, MeleeInfo, MasterInfo, EscapeInfo) by the
    // menu's and the mode select's buttons.
    protected static void OpenLobby(string panel)
    {
        bool pvp = panel == "ECSInfo" || panel == "RobotInfo" || panel == "MeleeInfo";
        Click("Client/UI Root/MainMenu/Container/" + (pvp ? "btn_relax" : "btn_challenge"));
        string select = "Client/UI Root/" + (pvp ? "PVPSelectMode" : "ModeArderSelect");
        RunUntil(() => GameObject.Find(select) != null);
        Click(select + "/btn" + (panel == "ECSInfo" ? "PVP" : panel.Replace("Info", "")));
        RunUntil(() => GameObject.Find("Client/UI Root/" + panel) != null);
    }

    // A player past the story, the server up, the game started and the lobby opened.
    protected void StartInLobby(string panel)
    {
        SavedPastTheStory();
        StartServer();
        StartGame();
        OpenLobby(panel);
    }

    public virtual void Dispose()
    {
        server?.Dispose();
        ResetWorld();
        if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
    }
}
