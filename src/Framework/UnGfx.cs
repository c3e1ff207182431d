using System;
using UnityEngine;

/// <summary>
/// Engine helpers: loading, parenting, layers, and the conversions between server timestamps
/// (Unix seconds) and local dates.
/// </summary>
public static class UnGfx
{
    public static UnityEngine.Object Load(string path)
    {
        return Resources.Load(path);
    }

    public static void Attach(Transform parent, Transform child, bool worldPositionStays)
    {
        child.SetParent(parent, worldPositionStays);
    }

    public static void SetLayerRecursively(GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform child in go.transform)
        {
            SetLayerRecursively(child.gameObject, layer);
        }
    }

    /// <summary>
    /// Unix seconds to local time.
    /// </summary>
    public static DateTime ConvertIntDateTime(long timestamp)
    {
        return DateTimeOffset.FromUnixTimeSeconds(timestamp).LocalDateTime;
    }

    /// <summary>
    /// Local time to Unix seconds.
    /// </summary>
    public static long GenerateTimeStamp(DateTime time)
    {
        return new DateTimeOffset(time).ToUnixTimeSeconds();
    }

    /// <summary>
    /// Calendar days from b to a (a later gives a positive count).
    /// </summary>
    public static int DateDiffDay(DateTime a, DateTime b)
    {
        return (a.Date - b.Date).Days;
    }

    /// <summary>
    /// Whole days in a number of seconds.
    /// </summary>
    public static int ConvertToDay(long seconds)
    {
        return (int)(seconds / 86400);
    }

    /// <summary>
    /// The hours left over after the whole days of a number of seconds.
    /// </summary>
    public static int ConvertToHours(long seconds)
    {
        return (int)(seconds % 86400 / 3600);
    }

    /// <summary>
    /// 0 when time lies within [start, end], -1 before it, 1 after it.
    /// </summary>
    public static int WithTimeL(long time, long start, long end)
    {
        if (time < start)
        {
            return -1;
        }
        if (time > end)
        {
            return 1;
        }
        return 0;
    }
}
