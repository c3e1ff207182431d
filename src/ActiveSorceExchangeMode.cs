/*
 * Runs the points exchange activity window, which has a task tab and a points tab. Show hands the
 * activity reply to the shared SorceExchangeMag, and the manager builds the task and points item
 * lists. The window draws those lists, and each item gets a click handler bound to its id. A tap
 * claims a reward only when the manager reports the item as completed. The lists are then
 * refreshed from the manager, and the points label is redrawn from the inventory count.
 */
using static GoodsFactory;
using UnityEngine;
using tf;

public class ActiveSorceExchangeMode : IActiveMode
{
    UISorceExchangeInfo m_window;
    tf.CSGetActiveInfoRes m_activeData;
    StorageSorceExchangeRecordModel m_storageModel;
    SorceExchangeMag m_mgr;

    public void Show(tf.CSGetActiveInfoRes activeData)
    {
        m_activeData = activeData;
        // The singleton is fetched again on each Show.
        m_mgr = SorceExchangeMag.Ins;
        m_storageModel = LocalStorageMgr.Instance.GetLocalData<StorageSorceExchangeRecordModel>(GoodsFactory.Types.TFire_ActiveSorceExchange);

        if (m_window != null)
        {
            m_window.gameObject.SetActive(true);
            // Re-running Init on a reused window rebuilds the item lists and sets each item's
            // click handler afresh.
            Init();
            RefreshUI(activeData);
        }
        else
        {
            UIManager.Instance.LoadUI("UI/Prefab/ActiveSorceExchangeInfo", OnLoadSorceExchangeInfo);
        }
    }

    void OnLoadSorceExchangeInfo(UIBase obj)
    {
        m_window = obj as UISorceExchangeInfo;
        Init();
        AddListener();
        RefreshUI(m_activeData);
        // The window opens on its task tab.
        ResponseBTask(m_window.m_bTask);
    }

    void AddListener()
    {
        UIEventListener.Get(m_window.m_bTask.gameObject).onClick += ResponseBTask;
        UIEventListener.Get(m_window.m_bIntegral.gameObject).onClick += ResponseBIntegral;
        UIEventListener.Get(m_window.m_bRules.gameObject).onClick += ResponseBRules;
        UIEventListener.Get(m_window.m_bClose.gameObject).onClick += ResponseBClose;
    }

    void RemoveListener()
    {
        UIEventListener.Get(m_window.m_bTask.gameObject).onClick -= ResponseBTask;
        UIEventListener.Get(m_window.m_bIntegral.gameObject).onClick -= ResponseBIntegral;
        UIEventListener.Get(m_window.m_bRules.gameObject).onClick -= ResponseBRules;
        UIEventListener.Get(m_window.m_bClose.gameObject).onClick -= ResponseBClose;
    }

    public void Close()
    {
        if (m_window != null)
        {
            HallSys.Instance.GetUIMainMenu().isShowEff(true);
            RemoveListener();
            m_window.Close(20f);
            m_window = null;

        }
    }

    public void Hide()
    {
        // Hides only while data is held; clearing it means a later Show gives the manager fresh
        // data.
        if (m_window && m_activeData != null)
        {
            m_window.gameObject.SetActive(false);
            m_activeData = null;
        }
    }

    public void Init()
    {
        // The manager must take in the reply first, because both list builders read its lists.
        m_mgr.OnNetInfo(m_activeData);
        InitIntegral();
        InitTask();
    }

    public void InitIntegral()
    {
        m_window.CreateIntegral(m_mgr.m_listIntegralInfoData);

        for (int i = 0; i < m_window.m_lisIntegralItem.Count; i++)
        {
            int id = m_window.m_lisIntegralItem[i].m_id;
            // id is a new local on each pass, so each closure keeps its own item id; assigning
            // with = replaces any handler left from an earlier Init.
            UIEventListener.Get(m_window.m_lisIntegralItem[i].m_bIntegral).onClick = delegate (GameObject go) { ResponseIntegral(go, id); };
        }
    }

    public void InitTask()
    {
        m_window.CreateTask(m_mgr.m_listTaskInfoData);

        for (int i = 0; i < m_window.m_lisTaskItem.Count; i++)
        {
            int id = m_window.m_lisTaskItem[i].m_id;
            UIEventListener.Get(m_window.m_lisTaskItem[i].m_bReceive).onClick = delegate (GameObject go) { ResponseReceive(go, id); };
        }
    }

    public void RefreshUI(tf.CSGetActiveInfoRes activeData)
    {
        RefreshIntegral();
        RefreshTask();
    }

    void ResponseIntegral(GameObject go, int id)
    {
        // Any other state makes the tap do nothing.
        if (m_mgr.IsIntegral(id) == SorceExchangeMag.ItemBtnType.HasBeenCompleted1)
        {
            // RefreshIntegral is passed as the callback, so the points list is redrawn when the
            // request finishes.
            m_mgr.GetIntegralReward(id, RefreshIntegral);
        }
    }

    void ResponseReceive(GameObject go, int id)
    {
        if (m_mgr.IsTask(id) == SorceExchangeMag.ItemBtnType.HasBeenCompleted1)
        {
            // Unlike the points reward, the view refreshes straight away after the call, not
            // through a callback; the points earned may make exchanges affordable.
            m_mgr.GetTaskReward(id);
            RefreshUI(m_activeData);
        }
    }

    void ResponseBTask(GameObject go)
    {
        // Switching tabs toggles the panel and background pairs; the points icon background shows
        // only on the points tab.
        m_window.m_taskInfo.SetActive(true);
        m_window.m_integralInfo.SetActive(false);
        m_window.m_taskbg.gameObject.SetActive(true);
        m_window.m_integralbg.gameObject.SetActive( false);
        m_window.m_IntegralicoBg.SetActive(false);

    }

    void ResponseBIntegral(GameObject go)
    {
        m_window.m_IntegralicoBg.SetActive(true);
        m_window.m_taskInfo.SetActive(false);
        m_window.m_integralInfo.SetActive(true);
        m_window.m_taskbg.gameObject.SetActive(false);
        m_window.m_integralbg.gameObject.SetActive(true);
    }

    void ResponseBRules(GameObject go)
    {
        // The rule text comes from the activity center entry for the Christmas activity type, not
        // from m_activeData.
        UIRuleMgr.Instance.LoadUI("活动规则", OperateCenter.Instance.GetDuringActive(EnmActiveType.EnmActiveTypeChristmas).rule);
    }

    void ResponseBClose(GameObject go)
    {
        Close();
    }

    public void RefreshIntegral()
    {
        // The manager updates its data before the list is handed to the window.
        m_mgr.UpIntegralData();
        m_window.upIntegral(m_mgr.m_listIntegralInfoData);
        Refresh();
    }

    public void RefreshTask()
    {
        m_mgr.UpTaskData();
        m_window.upTask(m_mgr.m_listTaskInfoData);
        Refresh();
    }


    public void Refresh()
    {
        // The label shows the inventory count of the manager's scorecard item, e.g. holding 12
        // shows "x12".
        m_window.m_tActiveIntegral.text = string.Format("x{0}", ItemMgr.Instance.GetItemNum(m_mgr.m_scorecard.GoodsID));
    }

}
