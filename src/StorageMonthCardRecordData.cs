/*
 * Saves and loads the month-card bought flag and last receive time in ObscuredPrefs, keyed by key
 * plus a suffix.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class StorageMonthCardRecordData
{
    public string key = "StorageMonthCardRecordData";

    public ObscuredBool m_Isbuy = false;
    public DateTime m_ReceiveTime = new DateTime(1970, 1, 1);

    public void Load()
    {
        m_Isbuy = ObscuredPrefs.GetBool(key + "isbuy");

        // With no stored time, the same default as the field initializer is used.
        m_ReceiveTime =
            Convert.ToDateTime(ObscuredPrefs.GetString(key + "ReceiveTime", new DateTime(1970, 1, 1).ToString()));
    }

    public void Save()
    {
        ObscuredPrefs.SetBool(key + "isbuy", m_Isbuy);
        // The time is stored as text, so Load's parse relies on the current culture's format.
        ObscuredPrefs.SetString(key + "ReceiveTime", m_ReceiveTime.ToString());
    }
}
