using UnityEngine;

/// <summary>
/// The cool-summer score as SaveValue, plus a flag, kept under the key followed by "Receive",
/// telling that the rank reward was received.
/// </summary>
public class StorageCoolSummerRecordModel : StorageModel
{
    public int GetValue()
    {
        if (string.IsNullOrEmpty(SaveValue))
        {
            return 0;
        }
        return int.Parse(SaveValue);
    }

    public bool IsReceive()
    {
        return PlayerPrefs.GetInt(m_Key + "Receive", 0) == 1;
    }

    public void SetReceive()
    {
        PlayerPrefs.SetInt(m_Key + "Receive", 1);
        PlayerPrefs.Save();
    }
}
