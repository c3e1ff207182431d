using System.Collections.Generic;

/// <summary>
/// Parsing helpers for config values.
/// </summary>
public static class Utility
{
    /// <summary>
    /// "3,5,8" to [3, 5, 8]; empty parts are skipped.
    /// </summary>
    public static List<int> Str2IntList(string text)
    {
        List<int> result = new List<int>();
        if (string.IsNullOrEmpty(text))
        {
            return result;
        }
        string[] parts = text.Split(',');
        for (int i = 0; i < parts.Length; i++)
        {
            if (parts[i].Trim().Length > 0)
            {
                result.Add(int.Parse(parts[i]));
            }
        }
        return result;
    }
}
