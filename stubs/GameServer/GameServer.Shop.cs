// Stand-in for the game's server, honour: the player's honour (ServerData.json "honor"), the honour shop (ServerData.json
// "honorShop": package id, honour price and goods; a purchase spends the price and is refused when the honour is short)
// and the ranked season reward (ServerData.json "seasonRewards": goods per grade, a grade reaching up to its score; the
// grade from the player's ranked score, claimed once a season). Honour goods granted add to the player's honour.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using tf;

public partial class GameServer
{
    readonly List<(PackgeInfo package, GoodsInfo goods)> honorShop = new List<(PackgeInfo, GoodsInfo)>();
    readonly List<(int score, List<GoodsInfo> goods)> seasonRewards = new List<(int, List<GoodsInfo>)>();

    // The player's honour.
    public int Honor;

    partial void RegisterShop(JsonElement data)
    {
        if (data.TryGetProperty("honor", out JsonElement honor)) Honor = honor.GetInt32();
        if (data.TryGetProperty("honorShop", out JsonElement shop))
            foreach (JsonElement p in shop.EnumerateArray())
            {
                GoodsInfo goods = Goods(p.GetProperty("goods"));
                honorShop.Add((new PackgeInfo { id = p.GetProperty("id").GetInt32(), price = p.GetProperty("price").GetInt32(), goods_num = goods.goods_num }, goods));
            }
        if (data.TryGetProperty("seasonRewards", out JsonElement grades))
            foreach (JsonElement g in grades.EnumerateArray())
                seasonRewards.Add((g.GetProperty("score").GetInt32(), g.GetProperty("goods").EnumerateArray().Select(Goods).ToList()));
        On<CSQueryShopReq>(CSCmdType.CS_QUERY_SHOP_REQ, QueryShop);
        On<CSGetPlayerDataReq>(CSCmdType.CS_GET_PLAYER_DATA_REQ, GetPlayerData);
        On<CSBuyGoodsReq>(CSCmdType.CS_BUY_GOODS_REQ, BuyGoods);
        On<CSGetScoreRewardReq>(CSCmdType.CS_GET_SCORE_REWARD_REQ, req => GetScoreReward());
    }

    // Package 0 asks for the whole shop.
    object QueryShop(CSQueryShopReq req)
    {
        var res = new CSQueryShopRes();
        res.packge_list.AddRange(honorShop.Select(p => p.package).Where(p => req.packge_id == 0 || p.id == req.packge_id));
        if (res.packge_list.Count == 0) res.RetCode = 1;
        return res;
    }

    object GetPlayerData(CSGetPlayerDataReq req)
    {
        var res = new CSGetPlayerDataRes();
        foreach (CSGetPlayerDataReq.DataType type in req.data_type)
            res.data_list.Add(new CSGetPlayerDataRes.PlayerData { DataNum = type == CSGetPlayerDataReq.DataType.EnmHonor ? Honor : 0 });
        return res;
    }

    object BuyGoods(CSBuyGoodsReq req)
    {
        int i = honorShop.FindIndex(p => p.package.id == req.packge_id);
        if (i < 0) return new CSBuyGoodsRes { RetCode = 1, remaining_honor_num = Honor };
        if (Honor < honorShop[i].package.price) return new CSBuyGoodsRes { RetCode = 2, remaining_honor_num = Honor };
        Honor -= honorShop[i].package.price;
        var res = new CSBuyGoodsRes();
        res.goods_info_list.Add(honorShop[i].goods);
        Grant(res.goods_info_list);
        res.remaining_honor_num = Honor;
        return res;
    }

    object GetScoreReward()
    {
        if (SeasonRewardReceived) return new CSGetScoreRewardRes { RetCode = 3 };
        Scores(1).TryGetValue(PlayerName, out int score);
        int grade = seasonRewards.FindIndex(g => score <= g.score);
        if (grade < 0) return new CSGetScoreRewardRes { RetCode = 4 };
        SeasonRewardReceived = true;
        var res = new CSGetScoreRewardRes();
        res.goods_info_list.AddRange(seasonRewards[grade].goods);
        Grant(res.goods_info_list);
        return res;
    }

    void Grant(List<GoodsInfo> goods)
    {
        Honor += goods.Where(g => g.goods_type == 8).Sum(g => g.goods_num);
    }
}
