using System.Collections.Generic;

/// <summary>
/// The game's analytics: each reported event adds one to its counter (Counters, keyed
/// "Event:detail"). Nothing is sent anywhere. The fields hold the context of the current purchase
/// or goods change for the reports that follow.
/// </summary>
public static class DataStatistics
{
    public static BuyPointType buyPointType;
    public static ChangeType changeType;
    public static string changeItemName;
    public static ObtainType obtainType;
    public static float recordTime;

    /// <summary>
    /// How often each event was reported.
    /// </summary>
    public static readonly Dictionary<string, int> Counters = new Dictionary<string, int>();

    private static void Count(string eventName, string detail)
    {
        string key = eventName + ":" + detail;
        int count;
        Counters.TryGetValue(key, out count);
        Counters[key] = count + 1;
    }

    public static void StatisticsChapterState(ChapterState state, int levelId)
    {
        Count("ChapterState", state + "," + levelId);
    }

    public static void StatisticsEndlessEnter(ChapterState state)
    {
        Count("EndlessEnter", state.ToString());
    }

    public static void StatisticsPvpEnter(ChapterState state)
    {
        Count("PvpEnter", state.ToString());
    }

    public static void StatisticsActivityButton(string name)
    {
        Count("ActivityButton", name);
    }

    public static void StatisticsClikButton(string name)
    {
        Count("ClickButton", name);
    }

    public static void StatisticsBuyGun(string gunName, int highestLevel, int bagCount)
    {
        Count("BuyGun", gunName + "," + highestLevel + "," + bagCount);
    }

    public static void StatisticsGun(string gunName)
    {
        Count("Gun", gunName);
    }

    public static void StatisticsStrengthGun(string gunName, int level, StrenghtType type)
    {
        Count("StrengthGun", gunName + "," + level + "," + type);
    }

    public static void StatisticsUpstartGun(string gunName, int grade, StrenghtType type)
    {
        Count("UpstartGun", gunName + "," + grade + "," + type);
    }

    public static void StatisticsItemChange(int itemId, int change)
    {
        Count("ItemChange", itemId + "," + change);
    }

    public static void StatisticsGuideChange(int step)
    {
        Count("GuideChange", step.ToString());
    }

    public static void StatisticsLuanDou(LevelType levelType, ClearanceType result)
    {
        Count("LuanDou", levelType + "," + result);
    }

    /// <summary>
    /// A purchase (BuyMgr) from a screen, paid or not.
    /// </summary>
    public static void StatisticsBuyGoods(int goodsId, BuyPointType point, bool paid)
    {
        Count("BuyGoods", goodsId + "," + point + "," + paid);
    }

    public static void StatisticsEndlessEnemyBatchState(int wave, EnemyBatchState state)
    {
        Count("EndlessEnemyBatch", wave + "," + state);
    }
}
