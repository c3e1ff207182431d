// Stand-in for the game's server: HTTP on 127.0.0.1 (port from the argument, else the game's Settings/server.json),
// one POST a request (X-Cmd header, protobuf body of the tf request), answered from the request and a small state of
// its own (the player's scores and ranks, claims, purchases, running events), seeded from ServerData.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Threading;
using ProtoBuf;
using tf;

public partial class GameServer : IDisposable
{
    public const string PlayerName = "Player";

    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<CSCmdType, Func<Stream, object>> handlers = new Dictionary<CSCmdType, Func<Stream, object>>();
    readonly object gate = new object();
    // rank type -> player name -> score
    readonly Dictionary<int, Dictionary<string, int>> scores = new Dictionary<int, Dictionary<string, int>>();
    Thread thread;

    public int Port { get; private set; }

    public GameServer(string dataFile)
    {
        JsonElement data;
        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(dataFile)))
        {
            data = doc.RootElement.Clone();
        }
        foreach (JsonElement p in data.GetProperty("players").EnumerateArray())
            foreach (JsonProperty s in p.GetProperty("scores").EnumerateObject())
                Scores(int.Parse(s.Name))[p.GetProperty("name").GetString()] = s.Value.GetInt32();
        On<GetServerTimeReq>(CSCmdType.GET_SERVER_TIME_REQ, req => new GetServerTimeRes { cur_timestamp_ins = Now() });
        On<CSUploadScoreReq>(CSCmdType.CS_UPLOAD_SCORE_REQ, UploadScore);
        On<CSQueryRankReq>(CSCmdType.CS_QUERY_RANK_REQ, QueryRank);
        On<CSQueryMyRankReq>(CSCmdType.CS_QUERY_MYRANK_REQ, QueryMyRank);
        RegisterEvents(data);
        RegisterPvp(data);
        RegisterShop(data);
        RegisterHall(data);
    }

    // Each area's commands, in a file of its own, seeded from the server data.
    partial void RegisterEvents(JsonElement data);
    partial void RegisterPvp(JsonElement data);
    partial void RegisterShop(JsonElement data);
    partial void RegisterHall(JsonElement data);

    void On<T>(CSCmdType cmd, Func<T, object> handler)
    {
        handlers[cmd] = body => handler(Serializer.Deserialize<T>(body));
    }

    static uint Now() { return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

    Dictionary<string, int> Scores(int rankType)
    {
        if (!scores.TryGetValue(rankType, out Dictionary<string, int> table)) scores[rankType] = table = new Dictionary<string, int>();
        return table;
    }

    public void Start(int port)
    {
        Port = port;
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        thread = new Thread(Serve) { IsBackground = true };
        thread.Start();
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); } catch (Exception) { return; }
            try { Answer(ctx); }
            catch (Exception e) { Console.Error.WriteLine(e); try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch (Exception) { } }
        }
    }

    void Answer(HttpListenerContext ctx)
    {
        var cmd = (CSCmdType)int.Parse(ctx.Request.Headers["X-Cmd"]);
        object reply;
        lock (gate)
        {
            if (!handlers.TryGetValue(cmd, out Func<Stream, object> handler))
            {
                ctx.Response.StatusCode = 404;
                ctx.Response.Close();
                return;
            }
            reply = handler(ctx.Request.InputStream);
        }
        var body = new MemoryStream();
        Serializer.NonGeneric.Serialize(body, reply);
        ctx.Response.Headers["X-Cmd"] = ((int)cmd + 1).ToString();
        ctx.Response.Headers["X-Timestamp"] = Now().ToString();
        ctx.Response.ContentType = "application/x-protobuf";
        ctx.Response.ContentLength64 = body.Length;
        ctx.Response.OutputStream.Write(body.ToArray(), 0, (int)body.Length);
        ctx.Response.Close();
    }

    // A score counts when it beats the player's best; a negative one counts nothing and is refused. A ranked (1) or
    // melee (3) upload is a match's result: it counts a fight, a win and an MVP as told, and a melee's kills add up.
    object UploadScore(CSUploadScoreReq req)
    {
        if (req.score < 0) return new CSUploadScoreRes { RetCode = 1 };
        Dictionary<string, int> table = Scores(req.rank_type);
        table.TryGetValue(PlayerName, out int best);
        if (req.rank_type == 3) table[PlayerName] = best + req.score;
        else if (!table.ContainsKey(PlayerName) || req.score > best) table[PlayerName] = req.score;
        if (req.rank_type == 1 || req.rank_type == 3)
        {
            if (!Fights.TryGetValue(req.rank_type, out int[] f)) Fights[req.rank_type] = f = new int[3];
            f[0]++;
            f[1] += req.win ? 1 : 0;
            f[2] += req.mvp ? 1 : 0;
        }
        return new CSUploadScoreRes();
    }

    // rank type -> the player's fights, wins and MVPs.
    public readonly Dictionary<int, int[]> Fights = new Dictionary<int, int[]>();

    RankInfo Mine(int rankType)
    {
        RankInfo mine = Ranked(rankType).Find(r => r.name == PlayerName) ?? new RankInfo { name = PlayerName };
        if (Fights.TryGetValue(rankType, out int[] f))
        {
            mine.fight_num = f[0];
            mine.win_rate = f[1] * 100 / f[0];
            mine.mvp_num = f[2];
        }
        return mine;
    }

    // A ranking, best first.
    public List<RankInfo> Ranked(int rankType)
    {
        int rank = 0;
        return Scores(rankType).OrderByDescending(p => p.Value).ThenBy(p => p.Key)
            .Select(p => new RankInfo { rank = ++rank, name = p.Key, score = p.Value }).ToList();
    }

    object QueryRank(CSQueryRankReq req)
    {
        List<RankInfo> ranked = Ranked(req.rank_type);
        var res = new CSQueryRankRes { rank_type = req.rank_type, my_rank = Mine(req.rank_type) };
        res.query_rank_list.AddRange(ranked.Where(r => r.rank >= req.start && r.rank <= req.end));
        return res;
    }

    object QueryMyRank(CSQueryMyRankReq req)
    {
        var res = new CSQueryMyRankRes();
        foreach (int type in req.rank_type)
        {
            res.my_rank_info.Add(new CSQueryMyRankRes.MyRankInfo { rank_type = type, rank_info = Mine(type) });
        }
        return res;
    }

    public void Dispose()
    {
        listener.Close();
    }

    public static void Main(string[] args)
    {
        // The port the game's own settings name, unless given.
        int port = args.Length > 0 ? int.Parse(args[0])
            : new Uri(JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Settings", "server.json"))).RootElement.GetProperty("url").GetString()).Port;
        var server = new GameServer(Path.Combine(AppContext.BaseDirectory, "ServerData.json"));
        server.Start(port);
        Console.WriteLine("Game server on http://127.0.0.1:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
    }
}
