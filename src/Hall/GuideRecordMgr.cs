/*
 * Keeps guide counters and the guide step in PlayerPrefs under fixed keys; each Add method goes
 * through AddTimes, which reads the stored count, adds to it and saves at once, while the step is
 * overwritten as a whole.
 */
using UnityEngine;

/// <summary>
/// Counters the guide checks, kept in local storage: guns bought, gun upgrades, gun advances, and
/// the last guide checkpoint step.
/// </summary>
public class GuideRecordMgr
{
    private const string BuyGunTimesKey = "TFire_GuideBuyGunTimes";
    private const string StrenghtTimesKey = "TFire_GuideStrenghtTimes";
    private const string RisingGunTimesKey = "TFire_GuideRisingGunTimes";
    private const string GuideStepKey = "TFire_GuideStep";

    private static GuideRecordMgr instance;

    public static GuideRecordMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GuideRecordMgr();
            }
            return instance;
        }
    }

    public void AddBuyGunTimes(int times)
    {
        AddTimes(BuyGunTimesKey, times);
    }

    public void AddStrenghtTimes(int times)
    {
        AddTimes(StrenghtTimesKey, times);
    }

    public void AddRisingGunTimes(int times)
    {
        AddTimes(RisingGunTimesKey, times);
    }

    public int GetGuideStep()
    {
        // 0 when no step has been saved yet.
        return PlayerPrefs.GetInt(GuideStepKey, 0);
    }

    public void SetGuideStep(int step)
    {
        PlayerPrefs.SetInt(GuideStepKey, step);
        PlayerPrefs.Save();
    }

    void AddTimes(string key, int times)
    {
        // A key never written reads as 0, so a first AddBuyGunTimes(1) stores 1; a negative times
        // lowers the count.
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + times);
        PlayerPrefs.Save();
    }
}
