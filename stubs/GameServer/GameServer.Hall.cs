// Stand-in for the game's server, hall: random nicknames (drawn from ServerData.json "randNames" by sex, none already
// taken by a player) and the newcomer packages (ServerData.json "novicePackages", in id order from 1: each waits its
// delay after the claim of the one before; a package asked for in time is claimed, one already claimed is refused).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using tf;

public partial class GameServer
{
    readonly Random hallRandom = new Random();
    readonly Dictionary<int, List<string>> randNames = new Dictionary<int, List<string>>();
    readonly List<CSQueryNovicePackageRes> novicePackages = new List<CSQueryNovicePackageRes>();

    // Newcomer package id -> server time it was claimed.
    public readonly Dictionary<int, uint> NoviceClaims = new Dictionary<int, uint>();

    partial void RegisterHall(JsonElement data)
    {
        if (data.TryGetProperty("randNames", out JsonElement names))
            foreach (JsonProperty sex in names.EnumerateObject())
                randNames[int.Parse(sex.Name)] = sex.Value.EnumerateArray().Select(n => n.GetString()).ToList();
        if (data.TryGetProperty("novicePackages", out JsonElement packages))
            foreach (JsonElement p in packages.EnumerateArray())
            {
                var res = new CSQueryNovicePackageRes { delay = p.GetProperty("delay").GetInt32() };
                foreach (JsonElement g in p.GetProperty("goods").EnumerateArray())
                    res.goods_list.Add(new GoodsInfo { goods_type = g[0].GetInt32(), goods_id = g[1].GetInt32(), goods_num = g[2].GetInt32() });
                novicePackages.Add(res);
            }
        On<CSRandNameReq>(CSCmdType.CS_RAND_NAME_REQ, RandName);
        On<CSQueryNovicePackageReq>(CSCmdType.CS_QUERY_NOVICE_PACKAGE_REQ, QueryNovicePackage);
    }

    object RandName(CSRandNameReq req)
    {
        if (!randNames.TryGetValue(req.Sex, out List<string> names)) return new CSRandNameRes { RetCode = 1 };
        List<string> free = names.Where(n => !scores.Values.Any(table => table.ContainsKey(n))).ToList();
        if (free.Count == 0) return new CSRandNameRes { RetCode = 2 };
        return new CSRandNameRes { Name = free[hallRandom.Next(free.Count)] };
    }

    // The package's wait and goods, and the next one's wait (0 after the last). It is claimed now when the one before
    // was claimed at least its delay ago; otherwise the answer is only a preview.
    object QueryNovicePackage(CSQueryNovicePackageReq req)
    {
        if (req.id < 1 || req.id > novicePackages.Count) return new CSQueryNovicePackageRes { RetCode = 1 };
        if (NoviceClaims.ContainsKey(req.id)) return new CSQueryNovicePackageRes { RetCode = 2 };
        CSQueryNovicePackageRes package = novicePackages[req.id - 1];
        var res = new CSQueryNovicePackageRes { delay = package.delay, next_delay = req.id < novicePackages.Count ? novicePackages[req.id].delay : 0 };
        res.goods_list.AddRange(package.goods_list);
        uint now = Now();
        if (req.id == 1 || NoviceClaims.TryGetValue(req.id - 1, out uint before) && now - before >= package.delay) NoviceClaims[req.id] = now;
        return res;
    }
}
