using tf;

/// <summary>
/// Cool-summer event: saves and uploads the player's collect score, then fetches the server time
/// and the ranking and shows them in the ranking window (ActiveIntegralRankMgr).
/// </summary>
public class ActiveCoolSummerMode : IActiveMode
{
    public void Show(CSGetActiveInfoRes activeData)
    {
        RefreshUI(activeData);
    }

    public void RefreshUI(CSGetActiveInfoRes activeData)
    {
        ActiveCoolSummerMgr.Instance.m_ActiveInfo = activeData;
        // AddIntegral calls back only after an upload, which registered users in a running event
        // make; everyone else goes straight on to the ranking.
        if (ActiveCoolSummerMgr.Instance.IsOpen() && !UserMgr.Instance.IsNewUser())
        {
            ActiveCoolSummerMgr.Instance.AddIntegral(ShowRank);
        }
        else
        {
            ActiveCoolSummerMgr.Instance.AddIntegral();
            ShowRank();
        }
    }

    void ShowRank()
    {
        ActiveCoolSummerMgr.Instance.GetServerTime(() =>
        {
            ActiveCoolSummerMgr.Instance.GetMyRankList(() =>
            {
                ActiveIntegralRankMgr.Instance.Show(ActiveCoolSummerMgr.Instance.m_rankingInfo);
            });
        });
    }

    public void Hide()
    {
        ActiveIntegralRankMgr.Instance.Hide();
    }

    public void Close()
    {
        ActiveIntegralRankMgr.Instance.Close();
        ActiveCoolSummerMgr.Instance.Close();
    }
}
