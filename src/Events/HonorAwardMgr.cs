using tf;

/// <summary>
/// Opens the PVP season award window for the player's board entry and the claim state, and serves
/// the grade and reward rows it browses.
/// </summary>
public class HonorAwardMgr
{
    static HonorAwardMgr instance;
    public static HonorAwardMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new HonorAwardMgr();
            }
            return instance;
        }
    }

    UIHonorAward award;
    bool isExist;
    CSQueryRankRes rankRes;
    CSQueryRewardStateRes stateRes;

    public void LoadUI(CSQueryRankRes rank, CSQueryRewardStateRes state)
    {
        rankRes = rank;
        stateRes = state;
        if (award != null)
        {
            ShowAward();
            return;
        }
        if (isExist)
        {
            return;
        }
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/HonorAward", OnLoadAward);
    }

    void OnLoadAward(UIBase obj)
    {
        award = obj as UIHonorAward;
        ShowAward();
    }

    /// <summary>
    /// The get button shows while the season reward is unclaimed, the "had" mark once claimed.
    /// </summary>
    void ShowAward()
    {
        award.gameObject.SetActive(true);
        award.SetAwardItem(rankRes);
        award.transform.Find("btn_get").gameObject.SetActive(!stateRes.is_receive);
        award.transform.Find("btn_had").gameObject.SetActive(stateRes.is_receive);
        award.SetBtnState();
        award.RefreshButton();
    }

    public PVPGradReward GetGradData(int id)
    {
        return DataCenter.Instance.PVPGradRewardDB[id];
    }

    public Reward GetRewardData(int rewardId)
    {
        return DataCenter.Instance.RewardDB[rewardId];
    }

    public void Close()
    {
        if (award != null)
        {
            award.Close();
            award = null;
        }
        isExist = false;
    }
}
