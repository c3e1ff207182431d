// Stand-in for the game's server, events: the events it runs (seeded from ServerData.json "events", their dates in
// days from now), each event's details (a lottery's jackpot, check-in days, exchanges, challenge entries, the end of
// a ranking), prizes drawn by weight from a jackpot, ranking rewards (with the event's dates) claimed once, and the
// phone numbers sent for physical prizes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using tf;

public partial class GameServer
{
    class RunningEvent
    {
        public CSGetActiveCenterRes.ActiveInfo info;
        public uint rankEnd;
        public int rankType;
        public List<JackpotGoodsInfo> jackpot = new List<JackpotGoodsInfo>();
        public List<int> weights = new List<int>();
        public List<CheckinGoodsInfo> days = new List<CheckinGoodsInfo>();
        public List<ExchangeInfo> exchanges = new List<ExchangeInfo>();
        public List<TimedChallengeRewardInfo> challenges = new List<TimedChallengeRewardInfo>();
        public List<GoodsInfo> rankRewards = new List<GoodsInfo>();
    }

    readonly List<RunningEvent> events = new List<RunningEvent>();
    readonly Random drawRandom = new Random();
    readonly HashSet<int> rankRewardClaims = new HashSet<int>();

    // The events as the server lists them; the prizes drawn, in order; the phone uploads received.
    public IEnumerable<CSGetActiveCenterRes.ActiveInfo> Events { get { return events.Select(e => e.info); } }
    public readonly List<JackpotGoodsInfo> Draws = new List<JackpotGoodsInfo>();
    public readonly List<CSUploadUserPhoneReq> PhoneUploads = new List<CSUploadUserPhoneReq>();

    partial void RegisterEvents(JsonElement data)
    {
        if (data.TryGetProperty("events", out JsonElement list))
            foreach (JsonElement e in list.EnumerateArray()) events.Add(ReadEvent(e));
        On<CSGetActiveCenterReq>(CSCmdType.CS_GET_ACTIVE_CENTER_REQ, req =>
        {
            var res = new CSGetActiveCenterRes();
            res.active_info_list.AddRange(events.Select(e => e.info));
            return res;
        });
        On<CSGetActiveInfoReq>(CSCmdType.CS_GET_ACTIVEINFO_REQ, ActiveInfo);
        On<CSDrawReq>(CSCmdType.CS_LUCK_DRAW_REQ, Draw);
        On<CSGetActiveRewardReq>(CSCmdType.CS_GET_ACTIVE_REWARD_REQ, ActiveReward);
        On<CSUploadUserPhoneReq>(CSCmdType.CS_UPLOAD_USER_PHONE_REQ, req =>
        {
            bool valid = Running(req.active_id) != null && req.phone_num.Length == 11 && req.phone_num.All(char.IsDigit);
            if (valid) PhoneUploads.Add(req);
            return new CSUploadUserPhoneRes { RetCode = valid ? 0 : 1 };
        });
    }

    static uint Day(JsonElement e, string name) { return (uint)(Now() + e.GetProperty(name).GetInt32() * 86400); }

    static string Date(uint stamp) { return DateTimeOffset.FromUnixTimeSeconds(stamp).ToLocalTime().ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture); }

    static GoodsInfo Goods(JsonElement g)
    {
        return new GoodsInfo { goods_type = g[0].GetInt32(), goods_id = g[1].GetInt32(), goods_num = g[2].GetInt32() };
    }

    static List<GoodsInfo> GoodsList(JsonElement e, string name)
    {
        return e.TryGetProperty(name, out JsonElement l) ? l.EnumerateArray().Select(Goods).ToList() : new List<GoodsInfo>();
    }

    static RunningEvent ReadEvent(JsonElement e)
    {
        var ev = new RunningEvent();
        ev.info = new CSGetActiveCenterRes.ActiveInfo
        {
            id = e.GetProperty("id").GetInt32(), type = e.GetProperty("type").GetInt32(), pos = e.GetProperty("pos").GetInt32(),
            sub_type = e.TryGetProperty("sub", out JsonElement sub) ? sub.GetInt32() : 0,
            label_type = e.GetProperty("label").GetInt32(), name = e.GetProperty("name").GetString(),
            rule = e.GetProperty("rule").GetString(), start_timestamp = Day(e, "start"), end_timestamp = Day(e, "end"),
        };
        if (e.TryGetProperty("elements", out JsonElement els))
            foreach (JsonElement el in els.EnumerateArray())
                ev.info.element_info.Add(new CSGetActiveCenterRes.CollectElementInfo { id = el[0].GetInt32(), type = el[1].GetInt32() });
        ev.rankEnd = e.TryGetProperty("rankEnd", out _) ? Day(e, "rankEnd") : ev.info.end_timestamp;
        ev.rankType = e.TryGetProperty("rankType", out JsonElement rankType) ? rankType.GetInt32() : 0;
        if (e.TryGetProperty("jackpot", out JsonElement jackpot))
            foreach (JsonElement j in jackpot.EnumerateArray())
            {
                GoodsInfo g = Goods(j.GetProperty("goods"));
                ev.jackpot.Add(new JackpotGoodsInfo { goods_type = g.goods_type, goods_id = g.goods_id, goods_num = g.goods_num });
                ev.weights.Add(j.GetProperty("weight").GetInt32());
            }
        if (e.TryGetProperty("days", out JsonElement days))
            foreach (JsonElement d in days.EnumerateArray())
            {
                var day = new CheckinGoodsInfo { days = d.GetProperty("days").GetInt32() };
                day.goods_info_list.AddRange(GoodsList(d, "goods"));
                ev.days.Add(day);
            }
        if (e.TryGetProperty("exchanges", out JsonElement exchanges))
            foreach (JsonElement x in exchanges.EnumerateArray())
            {
                var ex = new ExchangeInfo { id = x.GetProperty("id").GetInt32() };
                ex.cost_element_list.AddRange(GoodsList(x, "cost"));
                ev.exchanges.Add(ex);
            }
        if (e.TryGetProperty("challenges", out JsonElement challenges))
            foreach (JsonElement c in challenges.EnumerateArray())
            {
                GoodsInfo g = Goods(c.GetProperty("goods"));
                ev.challenges.Add(new TimedChallengeRewardInfo
                {
                    challenge_id = c.GetProperty("id").GetInt32(), challenge_type = ev.info.type, number = c.GetProperty("target").GetInt32(),
                    reward_type = c.GetProperty("rewardType").GetInt32(), goods_type = g.goods_type, goods_id = g.goods_id, goods_num = g.goods_num,
                });
            }
        ev.rankRewards = GoodsList(e, "rankRewards");
        return ev;
    }

    static bool IsRunning(RunningEvent e) { return e.info.start_timestamp < Now() && Now() < e.info.end_timestamp; }

    RunningEvent Running(int id) { return events.Find(e => e.info.id == id && IsRunning(e)); }

    // An event's details by type (the running one first); one that has ended answers its state as over.
    object ActiveInfo(CSGetActiveInfoReq req)
    {
        RunningEvent ev = events.Where(e => e.info.type == req.active_type).OrderByDescending(IsRunning).FirstOrDefault();
        if (ev == null) return new CSGetActiveInfoRes { RetCode = 1, active_type = req.active_type };
        var res = new CSGetActiveInfoRes { active_type = ev.info.type, state = IsRunning(ev) ? 1 : (int)EnmActiveState.EnmActiveState_OverActive };
        if (ev.challenges.Count > 0)
        {
            res.timed_challenge_info = new TimedChallengeInfo { active_id = ev.info.id };
            res.timed_challenge_info.timed_challenge_reward_list.AddRange(ev.challenges);
        }
        if (ev.exchanges.Count > 0)
        {
            res.colle_active_info = new ColleActiveInfo { active_id = ev.info.id };
            res.colle_active_info.exchange_info.AddRange(ev.exchanges);
        }
        if (ev.days.Count > 0)
        {
            res.checkin_info = new CheckinInfo { active_id = ev.info.id, start_time_stamp = ev.info.start_timestamp, end_time_stamp = ev.info.end_timestamp, rule = ev.info.rule };
            res.checkin_info.checkin_goods_info_list.AddRange(ev.days);
        }
        if (ev.jackpot.Count > 0)
        {
            res.draw_info = new DrawInfo { start_time_stamp = ev.info.start_timestamp, end_time_stamp = ev.info.end_timestamp, rule = ev.info.rule };
            res.draw_info.jockpots_list.AddRange(ev.jackpot);
        }
        // A ranked season whose ranking has ended has its reward to claim (state 2).
        res.pvp_rank_info = new PvpRankActiveInfo { rank_id = ev.info.id, state = Now() > ev.rankEnd ? 2 : res.state, end_time_stamp = ev.rankEnd };
        return res;
    }

    // One prize of a running lottery, drawn by the jackpot's weights.
    object Draw(CSDrawReq req)
    {
        RunningEvent ev = Running(req.active_id);
        if (ev == null || ev.jackpot.Count == 0) return new CSDrawRes { RetCode = 1, status = 1 };
        int roll = drawRandom.Next(ev.weights.Sum());
        int i = 0;
        while (roll >= ev.weights[i]) roll -= ev.weights[i++];
        Draws.Add(ev.jackpot[i]);
        return new CSDrawRes { jockpot = ev.jackpot[i] };
    }

    // A ranking's reward: after the ranking has ended and before the event does, for a ranked player, once.
    object ActiveReward(CSGetActiveRewardReq req)
    {
        RunningEvent ev = Running(req.active_id);
        if (ev == null || Now() <= ev.rankEnd) return new CSGetActiveRewardRes { RetCode = 1 };
        RankInfo mine = Ranked(ev.rankType).Find(r => r.name == PlayerName);
        if (mine == null || !rankRewardClaims.Add(ev.info.id)) return new CSGetActiveRewardRes { RetCode = 2 };
        var res = new CSGetActiveRewardRes { rank_num = mine.rank, start_date = Date(ev.info.start_timestamp), end_date = Date(ev.info.end_timestamp) };
        res.reward_list.AddRange(ev.rankRewards);
        return res;
    }
}
