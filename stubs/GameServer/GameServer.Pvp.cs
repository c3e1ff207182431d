// Stand-in for the game's server, competitive modes: the role upload, matchmaking (opponents built from the
// player's level, attack and hp), entering the fight, the season reward state and the melee daily kill boxes
// (seeded from ServerData.json "scuffleBoxes", each claimed once a day).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using tf;

public partial class GameServer
{
    static readonly string[] botNames = { "孤狼", "夜鹰", "铁拳", "飞刀", "猎豹", "雷霆", "幽灵", "疾风", "磐石", "火狐" };
    static readonly int[] botGuns = { 1101001, 1201001, 1301001, 1401001 };

    readonly Random pvpRandom = new Random();
    readonly List<BoxInfo> scuffleBoxes = new List<BoxInfo>();
    readonly HashSet<int> claimedBoxes = new HashSet<int>();
    DateTime claimDay = DateTime.Today;
    CheatInfo uploadedRole;
    int matchedType;

    // The season reward of the ranked event, once claimed.
    public bool SeasonRewardReceived;

    partial void RegisterPvp(JsonElement data)
    {
        if (data.TryGetProperty("scuffleBoxes", out JsonElement boxes))
            foreach (JsonElement b in boxes.EnumerateArray())
            {
                var box = new BoxInfo { box_order = scuffleBoxes.Count + 1, kill_num = b.GetProperty("kill").GetInt32() };
                foreach (JsonElement g in b.GetProperty("goods").EnumerateArray())
                    box.goods_info_list.Add(new GoodsInfo { goods_type = g[0].GetInt32(), goods_id = g[1].GetInt32(), goods_num = g[2].GetInt32() });
                scuffleBoxes.Add(box);
            }
        On<UploadRoleReq>(CSCmdType.UPLOAD_ROLE_REQ, req => { uploadedRole = req.cheat_info; return new UploadRoleRes(); });
        On<CSMatchReq>(CSCmdType.CS_MATCH_REQ, Match);
        On<CSEnterFightReq>(CSCmdType.CS_ENTER_FIGHT_REQ, EnterFight);
        On<CSQueryRewardStateReq>(CSCmdType.CS_QUERY_REWARD_STATE_REQ, req => new CSQueryRewardStateRes { is_receive = SeasonRewardReceived });
        On<CSQueryScuffleBoxReq>(CSCmdType.CS_QUERY_SCUFFLE_BOX_REQ, req => QueryScuffleBox());
        On<CSScuffleDailyRewardReq>(CSCmdType.CS_SCUFFLE_DAILY_REWARD_REQ, ScuffleDailyReward);
    }

    // A ranked match needs the role uploaded first. Type 1 is police against bandits (the player's side one bot
    // short), type 2 a free-for-all of nine, type 3 the gun king's five.
    object Match(CSMatchReq req)
    {
        if (uploadedRole == null || req.match_type < 1 || req.match_type > 3) return new CSMatchRes { RetCode = 1 };
        var res = new CSMatchRes { match_type = req.match_type };
        Scores(req.match_type == 1 ? 1 : 3).TryGetValue(PlayerName, out int score);
        List<string> names = botNames.OrderBy(n => pvpRandom.Next()).ToList();
        int next = 0;
        Func<int, AiData> bot = model => new AiData
        {
            name = names[next++],
            level = Math.Max(1, req.role_level + pvpRandom.Next(-2, 3)),
            score = Math.Max(0, score + pvpRandom.Next(-1000, 1001)),
            model_id = model,
            gun_id = botGuns[pvpRandom.Next(botGuns.Length)],
            hp = req.role_hp * pvpRandom.Next(90, 111) / 100,
            damage = req.role_attack * pvpRandom.Next(90, 111) / 100,
            ai_id = pvpRandom.Next(1, 4),
        };
        if (req.match_type == 3)
        {
            for (int i = 0; i < 5; i++) res.general_ai_data_list.Add(bot(200004 + pvpRandom.Next(4)));
        }
        else
        {
            res.role_camp = req.match_type == 1 ? pvpRandom.Next(1, 3) : 0;
            int police = res.role_camp == 1 ? 4 : 5;
            for (int i = 0; i < police; i++) res.police_ai_data_list.Add(bot(200000 + pvpRandom.Next(4)));
            for (int i = 0; i < 9 - police; i++) res.bandit_ai_data_list.Add(bot(200004 + pvpRandom.Next(4)));
        }
        matchedType = req.match_type;
        uploadedRole = null;
        return res;
    }

    // Entering needs a match made; each match is entered once.
    object EnterFight(CSEnterFightReq req)
    {
        if (matchedType == 0) return new CSEnterFightRes { RetCode = 2 };
        matchedType = 0;
        return new CSEnterFightRes();
    }

    void NewBoxDay()
    {
        if (claimDay == DateTime.Today) return;
        claimDay = DateTime.Today;
        claimedBoxes.Clear();
    }

    object QueryScuffleBox()
    {
        NewBoxDay();
        var res = new CSQueryScuffleBoxRes();
        foreach (BoxInfo b in scuffleBoxes)
            res.box_info_list.Add(new BoxInfo { box_order = b.box_order, kill_num = b.kill_num, state = claimedBoxes.Contains(b.box_order) ? 1 : 0, goods_info_list = b.goods_info_list });
        return res;
    }

    // A box is granted once a day, when the player's melee kills reach it.
    object ScuffleDailyReward(CSScuffleDailyRewardReq req)
    {
        NewBoxDay();
        BoxInfo box = scuffleBoxes.Find(b => b.box_order == req.box_order);
        Scores(3).TryGetValue(PlayerName, out int kills);
        if (box == null) return new CSScuffleDailyRewardRes { RetCode = 3 };
        if (claimedBoxes.Contains(box.box_order)) return new CSScuffleDailyRewardRes { RetCode = 4 };
        if (kills < box.kill_num) return new CSScuffleDailyRewardRes { RetCode = 5 };
        claimedBoxes.Add(box.box_order);
        var res = new CSScuffleDailyRewardRes();
        res.goods_info_list.AddRange(box.goods_info_list);
        return res;
    }
}
