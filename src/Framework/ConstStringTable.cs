using System.Collections.Generic;

/// <summary>
/// Number strings made once and reused, so labels refreshed every frame don't build new strings.
/// </summary>
public static class ConstStringTable
{
    private static readonly Dictionary<int, string> numbers = new Dictionary<int, string>();
    private static readonly Dictionary<int, string> times = new Dictionary<int, string>();

    /// <summary>
    /// The number as text ("7", "125").
    /// </summary>
    public static string GetNumIntern(int num)
    {
        string text;
        if (!numbers.TryGetValue(num, out text))
        {
            text = num.ToString();
            numbers[num] = text;
        }
        return text;
    }

    /// <summary>
    /// A clock part as two digits ("07", "59").
    /// </summary>
    public static string GetTimeIntern(int num)
    {
        string text;
        if (!times.TryGetValue(num, out text))
        {
            text = num.ToString("D2");
            times[num] = text;
        }
        return text;
    }
}
