using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle screen of the running level (UI/Prefab/Battle → UIBattle): opens and closes it,
/// broadcasts MSG_BATTLEUI_INITED once it is up, and forwards HUD updates to it.
/// </summary>
public class BattleMgr
{
    public const string BattlePrefab = "UI/Prefab/Battle";

    private static BattleMgr s_ins;

    public static BattleMgr Ins
    {
        get
        {
            if (s_ins == null)
            {
                s_ins = new BattleMgr();
            }
            return s_ins;
        }
    }

    public UIBattle uiBattle;
    public Dictionary<int, EnemyCloseup> BranchDic;
    public List<GunData> WeaponList = new List<GunData>();
    private int m_endlessWave;
    private int m_endlessNumber;

    public void Init()
    {
        BranchDic = new Dictionary<int, EnemyCloseup>();
        List<EnemyCloseup> rows = DataCenter.Instance.EnemyCloseupDB.GetAllList();
        for (int i = 0; i < rows.Count; i++)
        {
            // Keyed by row id. A later row with the same id replaces the earlier one.
            BranchDic[rows[i].id] = rows[i];
        }
        WeaponList.Clear();
        // Exit removes this listener, so each Init needs its own Exit or the listener is added
        // twice.
        Messenger.AddListener<bool>("MSG_DRIVE_VEHICLER", OnDriveVehicler);
        UIManager.Instance.LoadUI(BattlePrefab, (UIBase ui) =>
        {
            // uiBattle is null when the loaded window is not a UIBattle. Every HUD call below then
            // does nothing.
            uiBattle = ui as UIBattle;
            Agent hero = LevelSys.Instance != null ? LevelSys.Instance.GetHero() : null;
            if (uiBattle != null && hero != null)
            {
                uiBattle.SetBlackBoard(hero.BlackBoard);
            }
            // The endless wave and its enemies are set while the mode starts, before this screen is up.
            if (m_endlessWave > 0)
            {
                SetEndlessWave(m_endlessWave);
                SetEndlessNumber(m_endlessNumber);
            }
            // Sent on the next timer tick, so that LevelSys, which registers its listeners after the
            // play mode is initialised, hears it too.
            Timer.Instance.Add(0f, 1, () =>
            {
                Messenger.Broadcast("MSG_BATTLEUI_INITED");
            });
        });
    }

    public void Exit()
    {
        // Cleared so that the next battle does not show this battle's endless wave when its screen
        // loads.
        m_endlessWave = 0;
        Messenger.RemoveListener<bool>("MSG_DRIVE_VEHICLER", OnDriveVehicler);
        if (uiBattle != null)
        {
            uiBattle.Close();
            uiBattle = null;
        }
        WeaponList.Clear();
    }

    /// <summary>
    /// The battle screen's enter button boards the vehicle: a waiting guide "enter" step is
    /// answered.
    /// </summary>
    private void OnDriveVehicler(bool drive)
    {
        if (drive && EnterVehiclerAction.enterVehiclerCall != null)
        {
            EnterVehiclerAction.enterVehiclerCall();
        }
    }

    public Agent GetBoss()
    {
        if (LevelSys.Instance == null)
        {
            return null;
        }
        // Returns the first alive NPC whose EAttr.boss is 1, or null if there is none.
        List<Agent> list = LevelSys.Instance.GetAllAliveNPC();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].BlackBoard.ModelData != null && list[i].BlackBoard.ModelData.EAttr != null
                && list[i].BlackBoard.ModelData.EAttr.boss == 1)
            {
                return list[i];
            }
        }
        return null;
    }

    public AgentBlackBoard GetNowBlackActor()
    {
        if (LevelSys.Instance == null || LevelSys.Instance.GetCurOwner() == null)
        {
            return null;
        }
        return LevelSys.Instance.GetCurOwner().BlackBoard;
    }

    public void AddItemToWeaponList(GunData gun)
    {
        WeaponList.Add(gun);
    }

    public void ProccessPVPReborn(bool isReborn)
    {
        if (uiBattle != null)
        {
            uiBattle.ShowInputPanel(isReborn);
        }
    }

    public void Show(bool show)
    {
        if (uiBattle != null)
        {
            uiBattle.Show(show);
        }
    }

    public void SetEndlessNumber(int number)
    {
        // Kept even while the screen is not up, so Init can show it once the screen loads.
        m_endlessNumber = number;
        if (uiBattle != null && uiBattle.endlessEnemyHint != null)
        {
            uiBattle.endlessEnemyHint.text = number.ToString();
        }
    }

    public void ShowEndlessCount(int count)
    {
        // Unlike SetEndlessNumber, the count is not stored, so it is lost if the screen is not up.
        if (uiBattle != null && uiBattle.endlessEnemyHint != null)
        {
            uiBattle.endlessEnemyHint.text = count.ToString();
        }
    }

    public void SetEndlessWave(int wave)
    {
        m_endlessWave = wave;
        if (uiBattle != null && uiBattle.endlessWave != null)
        {
            uiBattle.endlessWave.text = wave.ToString();
        }
    }

    public void ShowWaveHint(int wave)
    {
        SetEndlessWave(wave);
        if (uiBattle != null && uiBattle.EndlessHint != null)
        {
            uiBattle.EndlessHint.SetActive(true);
            // Hides the hint after 2 seconds. The check is repeated because the screen may be
            // closed by then.
            Timer.Instance.Add(2f, 1, () =>
            {
                if (uiBattle != null && uiBattle.EndlessHint != null)
                {
                    uiBattle.EndlessHint.SetActive(false);
                }
            });
        }
    }

    public void ShowPVPPanel()
    {
        Show(true);
        ProccessPVPReborn(true);
    }

    public void UpBattleItem()
    {
        if (uiBattle != null)
        {
            uiBattle.UpBattleItem();
        }
    }

    public void UpEscapeData()
    {
        if (uiBattle != null)
        {
            uiBattle.UpEscapeData();
        }
    }
}
