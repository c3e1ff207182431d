using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Runs the new-player guide. A guide is one step of the GuideAttr table: its substeps run one
/// after the other, each handed to GuideActionMgr; the action of a substep reports its end
/// through on_Trigger_SubStep_Finish, which broadcasts MSG_GUIDE_END(step, subStep) and moves on.
/// After the last substep of the main guide the next step becomes the checkpoint (GuideRecordMgr)
/// that start() resumes from.
/// </summary>
public class GuideMgr
{
    private const string GuideViewPath = "UI/Prefab/Guide";

    /// <summary>
    /// Steps from this one on are a mode's own guide, started by that mode when the player first
    /// enters it (the PVP guide 102, the escape tutorial 103); they are no checkpoint of the main
    /// guide.
    /// </summary>
    private const int ModeGuideStep = 100;

    private static GuideMgr instance;

    public static bool IsCreate
    {
        get { return instance != null; }
    }

    public static GuideMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GuideMgr();
            }
            return instance;
        }
    }

    public UIGuide uiGuide;

    /// <summary>
    /// Set by startpvp while the PVP guide runs.
    /// </summary>
    public bool isPVPGuide = false;

    private GuideActionMgr m_ActionMgr;
    private List<GuideAttr> m_SubSteps = new List<GuideAttr>();
    private int m_CurIndex = -1;
    private string m_GuideName = string.Empty;
    private bool m_IsRunning = false;   //当前子步骤的动作已下发

    public GuideMgr()
    {
        m_ActionMgr = new GuideActionMgr();
    }

    /// <summary>
    /// Takes up the step saved as checkpoint (the first step of the table when none is saved); the
    /// main menu shows it when it loads (HallSys.OnLoadMainUI). The steps that are a level's guide
    /// (LevelAttr.guideIndex) are left to that level.
    /// </summary>
    public void start()
    {
        List<GuideAttr> rows = DataCenter.Instance.GuideAttrDB.Query("select * from " + GuideAttr.tableName
            + " where guideStep >= @p0 and guideStep < @p1"
            + " and guideStep not in (select guideIndex from " + LevelAttr.tableName + ")"
            + " order by guideStep, guideSubStep limit 1", GuideRecordMgr.Instance.GetGuideStep(), ModeGuideStep);
        if (rows.Count > 0)
        {
            Load(rows[0].guideStep, "guide_" + rows[0].guideStep);
        }
    }

    /// <summary>
    /// Starts a step from its first substep: at once in a level; a step started as its level is
    /// being loaded (the PVP guide) when the level's battle screen is up.
    /// </summary>
    public void start(int guideStep, string guideName)
    {
        if (!Load(guideStep, guideName))
        {
            return;
        }
        if (LevelSys.Instance.IsActive())
        {
            DoInstruction();
        }
        else
        {
            Messenger.AddListener("MSG_BATTLEUI_INITED", OnBattleUIInited);
        }
    }

    private void OnBattleUIInited()
    {
        Messenger.RemoveListener("MSG_BATTLEUI_INITED", OnBattleUIInited);
        DoInstruction();
    }

    public void startpvp()
    {
        isPVPGuide = true;
    }

    /// <summary>
    /// Keeps a guide left pending (its screen was closed); otherwise takes up the checkpoint. The
    /// main menu shows it when it loads.
    /// </summary>
    public void ContinuGuide()
    {
        if (!IsPending())
        {
            start();
        }
    }

    /// <summary>
    /// Shows the overlay and hands the current substep to its action, unless it already runs.
    /// </summary>
    public void DoInstruction()
    {
        if (!IsPending() || m_IsRunning)
        {
            return;
        }
        m_IsRunning = true;
        if (uiGuide == null)
        {
            UIManager.Instance.LoadUI(GuideViewPath, OnLoadGuideUI);
        }
        else
        {
            uiGuide.gameObject.SetActive(true);
            DealCurSubStep();
        }
    }

    /// <summary>
    /// Stops showing the current substep (its screen went away); it stays pending for
    /// DoInstruction.
    /// </summary>
    public void FinishInstruction()
    {
        if (!m_IsRunning)
        {
            return;
        }
        m_IsRunning = false;
        m_ActionMgr.FreeAction();
        HideGuideUI();
    }

    /// <summary>
    /// Ends the guide without a new checkpoint (leaving the level).
    /// </summary>
    public void Exit()
    {
        Clear();
        isPVPGuide = false;
    }

    /// <summary>
    /// The guided part of the game is over: the step counts as done and the guide ends, while
    /// the game itself goes on.
    /// </summary>
    public void SetExiteGame()
    {
        if (!IsPending())
        {
            return;
        }
        FinishStep(m_SubSteps[m_CurIndex].guideStep);
    }

    /// <summary>
    /// Called by the action of a substep when the player has done it. A stale call (for a substep that
    /// is no longer current, e.g. from a pre or post action) is ignored.
    /// </summary>
    public void on_Trigger_SubStep_Finish(int guideStep, int guideSubStep)
    {
        if (!IsPending())
        {
            return;
        }
        GuideAttr cur = m_SubSteps[m_CurIndex];
        if (cur.guideStep != guideStep || cur.guideSubStep != guideSubStep)
        {
            return;
        }
        List<GuideAttr> subSteps = m_SubSteps;
        Messenger.Broadcast<int, int>("MSG_GUIDE_END", guideStep, guideSubStep);
        // A listener may have ended or restarted the guide.
        if (subSteps != m_SubSteps || !IsPending())
        {
            return;
        }
        m_CurIndex++;
        if (m_CurIndex < m_SubSteps.Count)
        {
            if (m_IsRunning)
            {
                DealCurSubStep();
            }
        }
        else
        {
            FinishStep(guideStep);
        }
    }

    private void Clear()
    {
        m_ActionMgr.FreeAction();
        HideGuideUI();
        m_IsRunning = false;
        m_CurIndex = -1;
        m_SubSteps = new List<GuideAttr>();
        m_GuideName = string.Empty;
    }

    /// <summary>
    /// Makes a step the pending guide, unless the checkpoint is already past it (a finished guide
    /// does not run again).
    /// </summary>
    private bool Load(int guideStep, string guideName)
    {
        Clear();
        if (guideStep < GuideRecordMgr.Instance.GetGuideStep())
        {
            return false;
        }
        m_SubSteps = DataCenter.Instance.GuideAttrDB.Query("select * from " + GuideAttr.tableName
            + " where guideStep = @p0 order by guideSubStep", guideStep);
        if (m_SubSteps.Count == 0)
        {
            return false;
        }
        m_GuideName = guideName;
        m_CurIndex = 0;
        Debugger.Log("GuideMgr start " + guideName + " step " + guideStep);
        return true;
    }

    private bool IsPending()
    {
        return m_CurIndex >= 0 && m_CurIndex < m_SubSteps.Count;
    }

    private void OnLoadGuideUI(UIBase ui)
    {
        uiGuide = ui as UIGuide;
        if (m_IsRunning && IsPending())
        {
            DealCurSubStep();
        }
    }

    private void DealCurSubStep()
    {
        m_ActionMgr.DealGuideAction(m_SubSteps[m_CurIndex]);
    }

    /// <summary>
    /// Saves the next step of the main guide as checkpoint (a mode's guide leaves it) and ends the
    /// guide.
    /// </summary>
    private void FinishStep(int guideStep)
    {
        if (guideStep < ModeGuideStep)
        {
            List<GuideAttr> next = DataCenter.Instance.GuideAttrDB.Query("select * from " + GuideAttr.tableName
                + " where guideStep > @p0 and guideStep < @p1 order by guideStep limit 1", guideStep, ModeGuideStep);
            GuideRecordMgr.Instance.SetGuideStep(next.Count > 0 ? next[0].guideStep : guideStep + 1);
        }
        Exit();
    }

    private void HideGuideUI()
    {
        if (uiGuide != null)
        {
            uiGuide.Hide();
        }
    }
}
