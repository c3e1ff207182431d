/*
 * Drives a matching screen that reveals players one at a time and then reports completion through
 * MatchingFinish, or cancellation through MatchingInterrupt when the return button is clicked.
 * There are three reveal paths. ShowMatchForMaster, ShowTenMatch and ShowSixMatch run coroutines
 * that fill slots in Grid or kingGrid after random delays from GetRandTime. Multitude followed by
 * ShowMultitudeMaster swaps in a counter panel, which SeekLibero advances through chained Timer
 * callbacks. From Awake onward, Update keeps an elapsed-time label running in both layouts.
 * Delegates must be assigned before the final step fires, or that step is skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIMatching : UIBase
{
    /// <summary>
    /// Callbacks the owner assigns. Each is null-checked before it is invoked, so an unassigned one
    /// is silently skipped.
    /// </summary>
    public delegate void MatchingDelegate();
    public MatchingDelegate MatchingFinish;
    public MatchingDelegate MatchingInterrupt;

    GameObject btnReturn;
    /// <summary>
    /// Slots of the Grid layout, in hierarchy order. Every reveal coroutine fills index 0 first,
    /// before any delay.
    /// </summary>
    UIMatchItem[] matchArray;
    UILabel lblTime;
    public UILabel lblMap;
    public GameObject sprMatchType;
    public GameObject sprVS;
    public bool isPvpRank = false;

    public UIMatchItem[] matchArray_six;
    public GameObject grid;
    public GameObject kingGrid;
    private Transform _transform;

    public GameObject[] concealObj;

    [HideInInspector]
    public UILabel m_ttips;
    [HideInInspector]
    public UILabel m_tMatchesNum;
    [HideInInspector]
    public UILabel m_tTime;
    [HideInInspector]
    public GameObject m_Multitude;

    [HideInInspector]
    public UILabel m_tTask1;
    [HideInInspector]
    public UILabel m_tTask2;
    [HideInInspector]
    public UILabel m_tTask3;
    [HideInInspector]
    public GameObject m_task;
    /// <summary>
    /// Delay used before the first reveal and after the last one. Awake overwrites it with 0.3,
    /// whatever value was set in the Inspector.
    /// </summary>
    public float WaitingTime = 1f;

    /// <summary>
    /// Looks up child widgets by hierarchy path, so renaming any of these children breaks the
    /// lookup. The counter panel starts hidden and both time labels start at 00:00.
    /// </summary>
    void Awake()
    {
        base.Awake();

        btnReturn = transform.Find("Button").gameObject;
        matchArray = transform.Find("Grid").GetComponentsInChildren<UIMatchItem>();
        grid = transform.Find("Grid").gameObject;
        matchArray_six = transform.Find("kingGrid").GetComponentsInChildren<UIMatchItem>();
        kingGrid = transform.Find("kingGrid").gameObject;
        lblTime = transform.Find("lbl_time").GetComponent<UILabel>();
        lblMap = transform.Find("lblMap").GetComponent<UILabel>();
        sprMatchType = transform.Find("sprMatchType").gameObject;

        _transform = transform;
        m_ttips = UIHelper.SubComponentGet<UILabel>(_transform, "Multitude/Ttips");
        m_tMatchesNum = UIHelper.SubComponentGet<UILabel>(_transform, "Multitude/TMatchesNum");
        m_tTime = UIHelper.SubComponentGet<UILabel>(_transform, "Multitude/TTime");
        m_tTask1 = UIHelper.SubComponentGet<UILabel>(_transform, "Multitude/Task/TTask1");
        m_tTask2 = UIHelper.SubComponentGet<UILabel>(_transform, "Multitude/Task/TTask2");
        m_tTask3 = UIHelper.SubComponentGet<UILabel>(_transform, "Multitude/Task/TTask3");
        m_task = UIHelper.ChildObj(_transform, "Multitude/Task");
        m_Multitude = UIHelper.ChildObj(_transform, "Multitude");
        m_Multitude.SetActive(false);
        lblTime.text = "00:00";
        m_tTime.text = "00:00";


        UIEventListener.Get(btnReturn).onClick = Return;
        // Resets the accumulator that Update reads. The clock therefore starts when the screen
        // wakes, not when a reveal path begins.
        useTime = 0f;

        WaitingTime = 0.3f;
    }

    /// <summary>
    /// Picks a per-step reveal delay in seconds. Escape draws from 0 to 0.8; every other type draws
    /// from 0 to 1.5, including unlisted types through the initial values. Unity's float
    /// Random.Range includes both ends, so an Escape step waits somewhere in [0, 0.8].
    /// </summary>
    private float GetRandTime()
    {

        float from = 0;
        float to = 1.5f;

        switch (MatchDataMgr.Instance.GetMatchType())
        {
            case MatchDataMgr.MatchType.Robot:
                from = 0f;
                to = 1.5f;
                break;
            case MatchDataMgr.MatchType.PVP:
                from = 0;
                to = 1.5f;
                break;
            case MatchDataMgr.MatchType.Melee:
                from = 0;
                to = 1.5f;
                break;
            case MatchDataMgr.MatchType.GunKing:
                from = 0;
                to = 1.5f;
                break;
            case MatchDataMgr.MatchType.Master:
                from = 0;
                to = 1.5f;
                break;
            case MatchDataMgr.MatchType.Escape:
                from = 0;
                to = 0.8f;
                break;
            default:
                break;
        }

        return UnityEngine.Random.Range(from, to);
    }

    /// <summary>
    ///任务匹配自定义界面 
    /// </summary>
    public void Multitude()
    {
        // Hides the standard layout and shows the counter panel. It does not start counting;
        // ShowMultitudeMaster does that afterwards.
        for (int i = 0; i < concealObj.Length; i++)
        {
            concealObj[i].SetActive(false);
        }
        grid.gameObject.SetActive(false);
        kingGrid.gameObject.SetActive(false);
        lblTime.gameObject.SetActive(false);
        lblMap.gameObject.SetActive(false);
        sprMatchType.gameObject.SetActive(false);
        lblTime.gameObject.SetActive(false);
        // Repositions the return button for the counter layout, since the grids and labels around
        // it are now hidden.
        btnReturn.transform.localPosition = new Vector3(0, -205, 0);

        m_Multitude.SetActive(true);
    }

    /// <summary>
    /// 显示任务匹配进度
    /// </summary>
    public void ShowMultitudeMaster()
    {

        var actarlist = MasterActorMgr.Instance.ActorProperly();

        // The counter restarts at zero with a cap of 30. One specific level ID instead uses a cap
        // of 5 and hides the task list.
        curLiberoNum = 0;
        maxLiberoNum = 30;
        if (PVPMatchingMgr.Instance.m_levelID == 160205)
        {
            maxLiberoNum = 5;
            m_task.gameObject.SetActive(false);
        }
        else
        {
            m_task.gameObject.SetActive(true);
            // Task lines are numbered 1 to 3 and read from the current level's attribute row. The
            // lookup expects that level ID to exist in LevelAttrDB.
            var pvpData = DataCenter.Instance.LevelAttrDB[PVPMatchingMgr.Instance.m_levelID];
            m_tTask1.text = "1." + pvpData.mission1explain;
            m_tTask2.text = "2." + pvpData.mission2explain;
            m_tTask3.text = "3." + pvpData.mission3explain;
        }
        m_tMatchesNum.text = string.Format("{0}/{1}", curLiberoNum.Num(), maxLiberoNum.Num());

        // Starts the chain with one random delay; each tick schedules the next until the cap is
        // reached.
        SeekLibero(GetRandTime());
        // Fills the tips label with one entry picked at random from every tip in TipsDataDB.
        var tip = DataCenter.Instance.TipsDataDB.GetAllList().Random();
        m_ttips.text = tip.content;
    }

    /// <summary>
    /// Schedules one counter step after time seconds via Timer. The callback increments
    /// curLiberoNum and rewrites the "cur/max" text. It then either raises MatchingFinish once the
    /// cap is reached or schedules itself again with a fresh random delay. With a cap of 5 this
    /// means five callbacks, finishing after the sum of five random delays (at most 7.5 s for the
    /// 0–1.5 range).
    /// </summary>
    public void SeekLibero(float time)
    {
        Timer.Instance.Add(time, 1, () =>
        {
            curLiberoNum++;
            m_tMatchesNum.text = string.Format("{0}/{1}", curLiberoNum.Num(), maxLiberoNum.Num());
            if (curLiberoNum >= maxLiberoNum)
            {
                if (MatchingFinish != null)
                {
                    MatchingFinish();
                }
            }
            else
            {
                SeekLibero(GetRandTime());
            }
        });
    }



    /// <summary>
    /// Blanks the name, level, hero and grade text in every slot of both grids, leaving no previous
    /// entries visible.
    /// </summary>
    public void ClearMatchInfo()
    {
        for (int i = 0; i < matchArray.Length; i++)
        {
            matchArray[i].UpdateItem(string.Empty, string.Empty, string.Empty);
            matchArray[i].UpdateGrade(string.Empty, string.Empty);
        }

        for (int i = 0; i < matchArray_six.Length; i++)
        {
            matchArray_six[i].UpdateItem(string.Empty, string.Empty, string.Empty);
            matchArray_six[i].UpdateGrade(string.Empty, string.Empty);
        }
    }






    /// <summary>
    /// 更新匹配信息
    /// </summary>
    public void ShowMatchForMaster()
    {
        StartCoroutine(ShowMatchInfo());
    }

    /// <summary>
    /// Fills Grid slots from MasterActorMgr.ActorProperly. Slot 0 shows actorList[0]'s name with
    /// the player's own level and the equipped role's hero name and icon. Each remaining actor
    /// appears after its own random delay. matchArray must have at least as many slots as there are
    /// actors.
    /// </summary>
    IEnumerator ShowMatchInfo()
    {
        List<MasterActor> actorList = MasterActorMgr.Instance.ActorProperly();

        int i;
        matchArray[0].UpdateItem(actorList[0].name, "Lv." + ExpLevelMgr.Instance.GetLevel(),
            RoleMgr.Instance.EquipRole.GetPlayerConfigAttr().heroName);
        matchArray[0].UpdateIcon(RoleMgr.Instance.EquipRole.GetPlayerConfigAttr().pic_pvp);
        yield return new WaitForSeconds(WaitingTime);

        int startTag = actorList.Count;

        for (i = 1; i < startTag; i++)
        {
            yield return new WaitForSeconds(GetRandTime());
            // Opponent level is the player's level scaled by the actor's levelFactor, then
            // truncated. For example, factor 1.5 at level 10 gives "Lv.15". Names and icons come
            // from EnemyAttrDB and ModelResDB, keyed by modelID.
            matchArray[i].UpdateItem(actorList[i].name, "Lv." + (int)(actorList[i].levelFactor * ExpLevelMgr.Instance.GetLevel()),
                DataCenter.Instance.EnemyAttrDB[actorList[i].modelID].name);
            matchArray[i].UpdateIcon(DataCenter.Instance.ModelResDB[actorList[i].modelID].pic_pvp);
        }
        // Hides the return button once every slot is filled, so the final wait can no longer be
        // interrupted through it.
        btnReturn.gameObject.SetActive(false);
        yield return new WaitForSeconds(WaitingTime);
        if (MatchingFinish != null)
        {
            MatchingFinish();
        }
    }

    /// <summary>
    /// 更新匹配信息
    /// </summary>
    public void ShowTenMatch(List<MatchPlayer> list)
    {
        StartCoroutine(ShowTenMatchInfo(list));
    }
    /// <summary>
    /// Runs the same reveal sequence for MatchPlayer data in the Grid slots. list[0] takes its hero
    /// name from PlayerAttrDB, while later entries use EnemyAttrDB. In ranked mode each slot also
    /// gets the grade band for its score, and the match-type sprite is shown. The list must be
    /// non-empty and no longer than matchArray.
    /// </summary>
    IEnumerator ShowTenMatchInfo(List<MatchPlayer> list)
    {
        string modelName = DataCenter.Instance.PlayerAttrDB[list[0].model_id].heroName;
        matchArray[0].UpdateItem(list[0].name, "Lv." + list[0].level, modelName);
        matchArray[0].UpdateIcon(list[0].icon);
        if (isPvpRank)
        {
            PVPGrad grad = GetGrad(list[0].score);
            matchArray[0].UpdateGrade(grad.gradIcon, grad.gradName);
            sprMatchType.SetActive(true);
        }
        yield return new WaitForSeconds(WaitingTime);
        for (int i = 1; i < list.Count; i++)
        {
            yield return new WaitForSeconds(GetRandTime());
            modelName = DataCenter.Instance.EnemyAttrDB[list[i].model_id].name;
            matchArray[i].UpdateItem(list[i].name, "Lv." + list[i].level, modelName);
            matchArray[i].UpdateIcon(list[i].icon);
            if (isPvpRank)
            {
                PVPGrad grade = GetGrad(list[i].score);
                matchArray[i].UpdateGrade(grade.gradIcon, grade.gradName);
            }
        }
        btnReturn.gameObject.SetActive(false);
        yield return new WaitForSeconds(WaitingTime);
        if (MatchingFinish != null)
        {
            MatchingFinish();
        }
    }

    /// <summary>
    /// 更新匹配信息
    /// </summary>
    public void ShowSixMatch(List<MatchPlayer> list)
    {
        StartCoroutine(ShowSixMatchInfo(list));
    }
    /// <summary>
    /// Identical to ShowTenMatchInfo, except that it writes into the kingGrid slots, so the list
    /// must fit matchArray_six.
    /// </summary>
    IEnumerator ShowSixMatchInfo(List<MatchPlayer> list)
    {
        string modelName = DataCenter.Instance.PlayerAttrDB[list[0].model_id].heroName;
        matchArray_six[0].UpdateItem(list[0].name, "Lv." + list[0].level, modelName);
        matchArray_six[0].UpdateIcon(list[0].icon);
        if (isPvpRank)
        {
            PVPGrad grad = GetGrad(list[0].score);
            matchArray_six[0].UpdateGrade(grad.gradIcon, grad.gradName);
            sprMatchType.SetActive(true);
        }
        yield return new WaitForSeconds(WaitingTime);
        for (int i = 1; i < list.Count; i++)
        {
            yield return new WaitForSeconds(GetRandTime());
            modelName = DataCenter.Instance.EnemyAttrDB[list[i].model_id].name;
            matchArray_six[i].UpdateItem(list[i].name, "Lv." + list[i].level, modelName);
            matchArray_six[i].UpdateIcon(list[i].icon);
            if (isPvpRank)
            {
                PVPGrad grade = GetGrad(list[i].score);
                matchArray_six[i].UpdateGrade(grade.gradIcon, grade.gradName);
            }
        }
        btnReturn.gameObject.SetActive(false);
        yield return new WaitForSeconds(WaitingTime);
        if (MatchingFinish != null)
        {
            MatchingFinish();
        }
    }

    /// <summary>
    /// Zeroing the cap makes any pending SeekLibero callback take its reached-the-cap branch
    /// instead of scheduling another step, which ends the counter chain.
    /// </summary>
    void Return(GameObject go)
    {
        SoundMgr.Instance.PlayClip("Click");
        maxLiberoNum = 0;
        if (MatchingInterrupt != null)
        {
            MatchingInterrupt();
        }
    }

    float useTime;
    int iuseTime;

    /// <summary>
    /// Accumulates frame time and rewrites both time labels only when a whole-second boundary is
    /// crossed. For example, at useTime 125.4 the labels receive minute 2 and second 5, each
    /// formatted by ConstStringTable.GetTimeIntern.
    /// </summary>
    void Update()
    {
        useTime += Time.deltaTime;
        if (iuseTime < (int)useTime)
        {
            iuseTime = (int)useTime;
            string textTime = ConstStringTable.GetTimeIntern((int)useTime / 60) + ":" + ConstStringTable.GetTimeIntern((int)useTime % 60);
            lblTime.text = textTime;
            m_tTime.text = textTime;
        }
    }

    /// <summary>
    /// 查找相应段位数据
    /// </summary>
    private PVPGrad GetGrad(int score)
    {
        // Scans every grade band. A band matches when pointDown <= score and either pointUp is -1
        // or score <= pointUp; a later match replaces an earlier one. With bands [0,999] and
        // [1000,-1], a score of 1000 returns the second band. A score below every pointDown
        // returns null.
        PVPGrad tmpGrad = null;
        List<PVPGrad> gradList = DataCenter.Instance.PVPGradDB.GetAllList();
        for (int i = 0; i < gradList.Count; i++)
        {
            if (gradList[i].pointDown <= score)
            {
                if (gradList[i].pointUp == -1)
                {
                    tmpGrad = gradList[i];
                }
                else if (gradList[i].pointUp >= score)
                {
                    tmpGrad = gradList[i];
                }
            }
        }

        return tmpGrad;
    }




    /// <summary>
    /// Progress and cap of the counter panel. ShowMultitudeMaster writes them, SeekLibero advances
    /// the progress, and Return zeroes the cap.
    /// </summary>
    int curLiberoNum;
    int maxLiberoNum;
}
