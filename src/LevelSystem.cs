/*
 * Drives the endless mode through two components that share one run. EndlessEnemyMgrComp loads the
 * level's LevelEndless rows, spawns each wave in rounds at the level's birth points and counts
 * deaths. When a wave ends, it stops the countdown, waits, then starts the next wave and calls
 * EndlessClearanceComp.ResetTimer. EndlessClearanceComp keeps the per-wave countdown on the battle
 * UI, offers a limited number of relives when the hero dies, and shows the clearance screen with
 * EndlessComp's last score. The run ends when the whole table is finished, the countdown runs out,
 * or the hero dies past the last relive; the first of these goes through
 * MSG_LEVEL_BEGIN_CLEARANCE, which the clearance component answers.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using LuaInterface;
using Net;
using tf;

public class EndlessClearanceComp : ModeCompBase
{
    private const int reliveItemID = 999;
    private object timer;
    private TimeElapse elapse;
    /// <summary>
    /// leftTime is what the countdown was last started from; savedLeftTime is what was left when it
    /// was last stopped, and a relive resumes from it.
    /// </summary>
    private int leftTime;
    private int savedLeftTime;
    private int waveTime = 180;
    private UIClearance clearUI;
    private ClearanceFailPanel clearFailUI;
    /// <summary>
    /// reliveTime counts relives offered so far; maxReliveTime, read from common config row 1, caps
    /// it.
    /// </summary>
    private int reliveTime = 0;
    private int maxReliveTime;

    public EndlessClearanceComp() { }

    public override void Initialize()
    {
        m_type = ModeComponentType.COMP_CLEARANCE;
        Messenger.AddListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", onMSG_PLAYER_DEATH);
        Messenger.AddListener<bool>("MSG_LEVEL_BEGIN_CLEARANCE", onMSG_LEVEL_BEGIN_CLEARANCE);
        Messenger.AddListener("MSG_BATTLEUI_INITED", onMSG_BATTLEUI_INITED);
        HttpHelper.HH.AddListener(CSCmdType.CS_UPLOAD_SCORE_RES, GetUploadScoreBack);

        elapse = new TimeElapse();

        CommonConfig reliveConfig = DataCenter.Instance.CommonConfigDB[1];
        // If row 1 is null, maxReliveTime stays 0 and the first hero death ends the run; int.Parse
        // throws if param1 is not an integer.
        if (reliveConfig != null)
        {
            maxReliveTime = int.Parse(reliveConfig.param1);
        }
    }

    /// <summary>
    /// Called by EndlessEnemyMgrComp when each new wave starts, giving a fresh waveTime countdown
    /// rather than the remainder.
    /// </summary>
    public void ResetTimer()
    {
        StopTimer();
        StartTimer(waveTime);
    }

    public override void Uninitialize()
    {
        // Closes both panels and removes the listeners; once elapse is nulled, StartTimer and
        // StopTimer do nothing.
        if (clearUI != null)
        {
            clearUI.Close();
            clearUI = null;
        }
        if (clearFailUI != null)
        {
            clearFailUI.Close();
            clearFailUI = null;
        }

        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", onMSG_PLAYER_DEATH);
        Messenger.RemoveListener<bool>("MSG_LEVEL_BEGIN_CLEARANCE", onMSG_LEVEL_BEGIN_CLEARANCE);
        Messenger.RemoveListener("MSG_BATTLEUI_INITED", onMSG_BATTLEUI_INITED);
        HttpHelper.HH.RemoveListener(CSCmdType.CS_UPLOAD_SCORE_RES, GetUploadScoreBack);

        if (elapse != null)
        {
            elapse.End();
            elapse = null;
        }
    }

    private void GetUploadScoreBack(Message msg)
    {
        // A null message shows a network-failure tip. A reply with RetCode 0 shows a success tip,
        // and any other code shows nothing.
        if (msg == null)
        {
            TipMgr.Instance.setTipInfo("联网失败，下次结算会自动上传历史最高积分", (int)TipType.TipType_Leave);
            return;
        }
        CSUploadScoreRes ret = msg.Body<CSUploadScoreRes>();
        if (msg != null && ret !=null && ret.RetCode == 0)
        {
            TipMgr.Instance.setTipInfo("上传成功");
        }
    }

    public void StartTimer(int lTime)
    {
        // The countdown is bound to the battle UI's endlessTime; the first start comes from
        // MSG_BATTLEUI_INITED.
        if (elapse != null)
        {
            leftTime = lTime;
            elapse.Begin(leftTime, BattleMgr.Ins.uiBattle.endlessTime, OnTimeOver, true);
        }
    }

    public void StopTimer()
    {
        if (elapse != null)
        {
            // The remainder is saved on every stop, so the last StopTimer before a relive decides
            // where OnMsgboxCallback resumes.
            savedLeftTime = elapse.GetLeftTime();
            elapse.End();
        }
    }

    public void OnTimeOver()
    {
        // Running out the countdown ends the run as a success: the clearance screen is shown
        // first, then MSG_BATTLE_VICTORY is broadcast.
        DataStatistics.StatisticsEndlessEnter(ChapterState.Timeout);
        StopTimer();

        ShowClearanceUI(true);
        // 胜利
        Messenger.Broadcast<LevelType, int>("MSG_BATTLE_VICTORY",
            LevelSys.Instance.GetLevelType(), LevelSys.Instance.GetCurLevelID());
    }

    private bool CheckOver()
    {
        bool bOver = false;
        LevelSys levelSys = LevelSys.Instance;
        // Returns true, after stopping the timer, once every enemy is dead and every batch is
        // over.
        if (levelSys.IsAllEnemyDied() && levelSys.IsAllBatchOver())
        {
            StopTimer();
            bOver = true;
            return true;
        }
        return bOver;
    }

    /// <summary>
    /// While relives are left (up to maxReliveTime), a hero death pauses the run and offers one
    /// (OnMsgboxCallback answers it); after the last, hero death ends the run as a victory.
    /// </summary>
    public void onMSG_PLAYER_DEATH(Agent player, AgentActionDeath damage)
    {
        DataStatistics.StatisticsEndlessEnter(ChapterState.HeroDeath);

        // E.g. with maxReliveTime 2, the first death offers 1 more relive, the second offers 0,
        // and the third skips the offer; the countdown and AI stay paused until the panel is
        // answered.
        if (maxReliveTime > reliveTime)
        {
            ++reliveTime;
            StopTimer();
            AISystem.Instance.PauseAllAI();
            UIManager.Instance.LoadUI("UI/Prefab/ClearanceFail", (UIBase ui) =>
            {
                clearFailUI = ui as ClearanceFailPanel;
                clearFailUI.Offer(maxReliveTime - reliveTime, OnMsgboxCallback);
            });
            return;
        }
        StopTimer();
        Messenger.Broadcast<LevelType, int>("MSG_BATTLE_VICTORY",
          LevelSys.Instance.GetLevelType(), LevelSys.Instance.GetCurLevelID());
        Messenger.Broadcast<bool>("MSG_LEVEL_CLEARANCE", true);
        ShowClearanceUI(true);
    }

    /// <summary>
    /// Answers the true broadcast EndlessEnemyMgrComp sends once every configured enemy is dead,
    /// passing the result on as MSG_LEVEL_CLEARANCE.
    /// </summary>
    public void onMSG_LEVEL_BEGIN_CLEARANCE(bool bSucc)
    {
        StopTimer();
        Messenger.Broadcast<bool>("MSG_LEVEL_CLEARANCE", bSucc);
        ShowClearanceUI(bSucc);
    }

    public void onMSG_BATTLEUI_INITED()
    {
        StartTimer(waveTime);
    }

    public void OnMsgboxCallback(int btnIdx, object customData)
    {
        if (clearFailUI != null)
        {
            clearFailUI.Close();
            clearFailUI = null;
        }
        // Button 1 restarts the countdown from savedLeftTime, revives the hero and resumes the AI
        // paused at the death.
        if (btnIdx == 1)
        {
            StartTimer(savedLeftTime);
            // continue
            LevelSys.Instance.Realive();
            AISystem.Instance.ResumeAllAI();
        }
        else
        {
            // Giving up ends the run as the last death does, so its score is settled too.
            Messenger.Broadcast<LevelType, int>("MSG_BATTLE_VICTORY",
              LevelSys.Instance.GetLevelType(), LevelSys.Instance.GetCurLevelID());
            Messenger.Broadcast<bool>("MSG_LEVEL_CLEARANCE", true);
            ShowClearanceUI(true);
        }
    }

    public void ShowClearanceUI(bool bSucc)
    {
        AISystem.Instance.PauseAllAI();
        // The score is read once here, and the loading callback shows this value rather than one
        // read later.
        float score = LevelSys.Instance.GetPlayMode().GetComponent<EndlessComp>(ModeComponentType.COMP_ENDLESS).LastScore;

        // A clearance screen that has already loaded is refreshed in place. Otherwise the battle
        // UI is hidden and the prefab is loaded into clearUI, where later calls and Uninitialize
        // reach it.
        if (clearUI != null)
        {
            clearUI.levelType = LevelType.Level_Endless_Type;
            clearUI.Show(bSucc);
            clearUI.endlessTitle.SetActive(true);
            clearUI.normalTitle.SetActive(false);
            clearUI.endlessTitle.transform.Find("score").GetComponent<UILabel>().text = "本次积分："+score.ToString();
            clearUI.task.SetActive (false);
        }
        else
        {
            BattleMgr.Ins.Show(false);
            System.Action<UIBase> loadClear = (UIBase ui) =>
            {
                clearUI = ui as UIClearance;
                clearUI.levelType = LevelType.Level_Endless_Type;
                clearUI.Show(bSucc);
                clearUI.endlessTitle.SetActive(true);
                clearUI.normalTitle.SetActive(false);
                clearUI.endlessTitle.transform.Find("score").GetComponent<UILabel>().text = "本次积分：" + score.ToString();
                clearUI.task.SetActive(false);
            };
            UIManager.Instance.LoadUI("UI/Prefab/LevelClearance", loadClear);
        }
    }
}


public class EndlessEnemyMgrComp : ModeCompBase
{
    List<LevelEndless> waveLessConfigs;
    LevelSys levelSys;
    LevelAttr levelAttr;

    public EndlessEnemyMgrComp() { }
    /// <summary>
    /// waveEnemys is the current wave's remaining enemies as shown on the battle UI; enemyCount is
    /// the number of rows CreateEnemy has not yet handled.
    /// </summary>
    int waveEnemys = 0;
    EndlessClearanceComp endlessComp;
    int enemyCount = 0;
    /// <summary>
    /// roundCount maps a round to its live enemies; roundEnemys records each spawned enemy's round,
    /// so its death can be subtracted.
    /// </summary>
    Dictionary<int, int> roundCount = new Dictionary<int, int>();
    Dictionary<Agent, int> roundEnemys = new Dictionary<Agent, int>();
    /// <summary>
    /// MinDist is the least distance from the hero a random birth point should have; randomRange is
    /// the length of RandomPos's offset.
    /// </summary>
    float MinDist = 10;
    int curWave = 1;
    int curRound = 1;
    int lastWave = 0;
    float randomRange = 3;
    int maxWave = 0;
    /// <summary>
    /// bNextWave is set once the last configured wave's rows have all been taken, and it halts
    /// GenerateEnemys until the wave-end path clears it.
    /// </summary>
    bool bNextWave;
    /// <summary>
    /// This is where GenerateEnemys resumes in waveLessConfigs, and it only moves from maxWave on;
    /// earlier waves remove taken rows instead.
    /// </summary>
    int curWaveIndex=0;
    List<NormalAttr> birthPoints = new List<NormalAttr>();
    TimeElapse elapse = new TimeElapse();
    /// <summary>
    /// Instance ID of the last enemy whose death was counted.
    /// </summary>
    int enemyID = 0;
    /// <summary>
    /// Coroutines for delayed spawns, stopped in Uninitialize.
    /// </summary>
    List<Coroutine> routines = new List<Coroutine>();

    public override void Initialize()
    {
        m_type = ModeComponentType.COMP_ENEMYMGR;
        levelSys = LevelSys.Instance;
        levelAttr = levelSys.GetCurLevelAttr();
        curWave = 1;

        // The first query takes the level's row with the highest id, and its wave becomes maxWave;
        // with no rows, maxWave stays 0.
        StringBuilder strB = StringBuilderCache.Acquire(256);
        strB.Append("select * from ");
        strB.Append(LevelEndless.tableName);
        strB.Append(" where levelId = ");
        strB.Append(levelAttr.id);
        strB.Append(" order by id desc limit 1");
        string sql = StringBuilderCache.GetStringAndRelease(strB);
        List<LevelEndless> waves = DataCenter.Instance.LevelEndlessDB.Query(sql);
        if (waves.Count > 0)
        {
            maxWave = waves[waves.Count - 1].wave;
        }
        int wave = curWave;

        // The second query loads every row of the level from curWave (1) on, ordered by id, as the
        // spawn table GenerateEnemys consumes.
        strB = StringBuilderCache.Acquire(256);
        strB.Append("select * from ");
        strB.Append(LevelEndless.tableName);
        strB.Append(" where levelId = ");
        strB.Append(levelAttr.id);
        strB.Append("  and wave >= ");
        strB.Append(wave);
        strB.Append(" order by id");
        sql = StringBuilderCache.GetStringAndRelease(strB);
        waveLessConfigs = DataCenter.Instance.LevelEndlessDB.Query(sql);
        if(null == waveLessConfigs)
        {
            return;
        }
        // enemyCount starts at the row count; CreateEnemy lowers it once per row, whether an enemy
        // spawned or not.
        enemyCount = waveLessConfigs.Count;
        // roundCount[0] gives round 1 a previous-round count to check in GenerateEnemys.
        roundCount[0] = 0;
        GenerateBirthPoints();
        DataStatistics.StatisticsEndlessEnemyBatchState(curWave, EnemyBatchState.Born);
        GenerateEnemys();

        Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);

        // The seed is set after the first wave has been generated, so only later random picks use
        // it.
        UnityEngine.Random.seed = (int)Time.time;

        BattleMgr.Ins.SetEndlessWave(wave);

        endlessComp = levelSys.GetPlayMode().GetComponent<EndlessClearanceComp>(ModeComponentType.COMP_CLEARANCE);

        levelSys.SetEnemysTarget(levelSys.GetHero());
    }

    public override void Uninitialize()
    {
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
        // Delayed spawns still waiting are stopped, so no enemy appears after teardown.
        for (var i = 0; i < routines.Count; i++)
        {
            Client.StopMonoCoroutine(routines[i]);
        }
        routines.Clear();
        levelSys.SetEnemysTarget(null);

        if (elapse != null)
        {
            elapse.End();
            elapse = null;
        }
    }

    public bool IsAllEnemyDie()
    {
        // Finished only when no rows remain in the list, no enemy is alive and enemyCount has
        // reached 0.
        if (waveLessConfigs.Count == 0
            && levelSys.IsAllEnemyDied()
        && enemyCount == 0)
        {
            return true;
        }

        return false;
    }

    void onMSG_ENEMY_DEATH(Agent enemy, AgentActionDeath info)
    {
        // A death reported again for the same agent as the previous one is ignored; deaths of
        // different agents are each counted.
        if (enemyID == enemy.GetInstanceID())
        {
            return;
        }
        enemyID = enemy.GetInstanceID();

        --waveEnemys;
        BattleMgr.Ins.ShowEndlessCount(waveEnemys);

        // Finishing the whole table ends the run through EndlessClearanceComp and sets the hero's
        // bRealiving flag.
        if (IsAllEnemyDie())
        {
            Messenger.Broadcast<bool>("MSG_LEVEL_BEGIN_CLEARANCE", true);
            levelSys.GetHero().BlackBoard.bRealiving = true;
        }
        else
        {
            if (roundEnemys.ContainsKey(enemy))
            {
                // The dead enemy leaves its round's live count, which can let rows of a later
                // round pass GenerateEnemys' threshold.
                --roundCount[roundEnemys[enemy]];
            }
            if (levelSys.IsAllEnemyDied())
            {
                // With no enemy alive, the wave is over when the next row belongs to a later wave
                // or when bNextWave shows the last wave's rows were all used.
                if (waveLessConfigs[0].wave > curWave || bNextWave)
                {
                    EndlessComp endlessComp = levelSys.GetPlayMode().GetComponent<EndlessComp>(ModeComponentType.COMP_ENDLESS);
                    endlessComp.SaveMaxWave(curWave);
                    this.endlessComp.StopTimer();
                    // E.g. at curWave 5 or 10 the enter score is updated and wave 6 or 11 is
                    // saved; other waves only save the max wave.
                    if (curWave % 5 == 0)  // task unit
                    {
                        endlessComp.UpdateEnterScore();
                        endlessComp.SaveEndlessWave(curWave+1);
                    }
                    // elapse counts down from 6 and then calls OnTimeOver; returning here skips
                    // GenerateEnemys for this death.
                    elapse.Begin(6, OnTimeOver, false);
                    DataStatistics.StatisticsEndlessEnemyBatchState(curWave, EnemyBatchState.Death); //统计本波怪物死亡
                    Messenger.Broadcast<int>("MSG_ENDLESS_ENEMY_BATCH_OVER", curWave);
                    bNextWave = false;
                    return;
                }
            }
            // If enemies are still alive and the next row is in a later wave, it waits for them;
            // otherwise GenerateEnemys spawns whichever rows now pass their round threshold.
            if (waveLessConfigs.Count > 0 && waveLessConfigs[0].wave > curWave)
            {
                return;
            }
            GenerateEnemys();
        }
    }

    void OnTimeOver()
    {
        // Runs after the pause set at a wave's end: the next wave, its hint, its spawns and a
        // fresh waveTime countdown through ResetTimer.
        curWave++;
        BattleMgr.Ins.ShowWaveHint(curWave);
        GenerateEnemys();
        DataStatistics.StatisticsEndlessEnemyBatchState(curWave, EnemyBatchState.Born); //统计新波次怪物创建
        endlessComp.ResetTimer();
    }

    void GenerateBirthPoints()
    {
        LevelDataInfo info = LevelBatchDataCenter.CreateLevelObjectWithFile(levelSys.GetCurLevelAttr().levelDataName);
        // Birth points come from the level data file's sparePoints; with none, the list stays
        // empty and CreateEnemy spawns nothing.
        if (info != null && info.sparePoints != null)
        {
            for (int i = 0; i < info.sparePoints.Length; i++)
            {
                birthPoints.Add(info.sparePoints[i]);
            }
        }
    }

    void GenerateEnemys()
    {
        int pointIdx = 0;
        int startIdx = curWaveIndex;
        int lastPoint = -1;

        // On the first call of each wave, its row count becomes waveEnemys; the count is not shown
        // for wave 1, where lastWave is still 0.
        if (lastWave != curWave)
        {
            waveEnemys = 0;
            for (int i = 0; i < waveLessConfigs.Count; i++)
            {
                LevelEndless info = waveLessConfigs[i];
                // Past the last configured wave, the last wave's rows are replayed.
                if (info.wave == Mathf.Min(curWave, maxWave))
                {
                    ++waveEnemys;
                }
            }
            BattleMgr.Ins.SetEndlessNumber(waveEnemys);
            if (lastWave != 0)
            {
                BattleMgr.Ins.ShowEndlessCount(waveEnemys);
            }
            lastWave = curWave;
        }

        // Rows are taken in order from curWaveIndex until one must wait. && binds tighter than ||,
        // so bNextWave alone ends the loop. A row of a later round waits while the current round
        // has more live enemies than its enemyNumber, except at index 0. E.g. rows A and B are in
        // round 1, and C is in round 2 with enemyNumber 1: after A and B spawn at once,
        // roundCount[1] is 2, and 1 < 2 stops at C.
        for (; startIdx < waveLessConfigs.Count; startIdx++)
        {
            LevelEndless info = waveLessConfigs[startIdx];
            if (info.wave > curWave || (info.round > curRound && info.enemyNumber < roundCount[curRound] && startIdx != 0 || bNextWave))
            {
                break;
            }
            // A second gate compares enemyNumber with the live count of the round before curRound.
            if (info.enemyNumber < roundCount[curRound - 1])
            {
                break;
            }
            curRound = info.round;
            // The round's count exists from its first row on, though its enemies may all spawn late.
            if (!roundCount.ContainsKey(curRound))
            {
                roundCount[curRound] = 0;
            }
            List<int> enemys = Utility.Str2IntList(waveLessConfigs[startIdx].enemy);
            int index = 0;
            if (enemys.Count > 1)
            {
                // Random.Range with ints excludes the upper bound, so any listed enemy id can be
                // picked.
                index = UnityEngine.Random.Range(0, enemys.Count);
            }
            pointIdx = waveLessConfigs[startIdx].birthPoint;
            // MSG_ENDLESS_ENEMY_BIRTH goes out once for each run of rows sharing a birth point
            // within this call.
            if (pointIdx != lastPoint)
            {
                lastPoint = pointIdx;
                Messenger.Broadcast<int>("MSG_ENDLESS_ENEMY_BIRTH", pointIdx);
            }
            if (info.spawnDelay <= 0)
            {
                CreateEnemy(enemys[index], pointIdx, info.gunId);
            }
            else
            {
                // A delayed row is counted under whatever curRound holds when its coroutine spawns
                // it, not when it was read.
                routines.Add(Client.StartMonoCoroutine(GenerateOneEnemy(enemys[index], pointIdx, info.spawnDelay, info.gunId)));
            }
        }

        Messenger.Broadcast<int, int>("MSG_ENDLESS_ROUND_TRIGGER", curWave, curRound);

        // From maxWave on, rows are kept and the index is remembered; at the end it wraps to 0 and
        // bNextWave holds further spawns until the wave ends, so the last wave's rows replay.
        // Before maxWave, taken rows are removed; e.g. taking 5 of 12 leaves 7, starting at index
        // 0.
        if (curWave >= maxWave)
        {
            curWaveIndex = startIdx;
            if (startIdx == waveLessConfigs.Count)
            {
                curWaveIndex = 0;
                bNextWave = true;
            }
        }
        else
        {
            waveLessConfigs.RemoveRange(0, startIdx);
        }
    }

    IEnumerator GenerateOneEnemy(int enemyId, int pointIdx, float time, int gunId)
    {
        // WaitForSeconds waits the row's spawnDelay in scaled game time.
        yield return new WaitForSeconds(time);
        CreateEnemy(enemyId, pointIdx, gunId);
    }

    Vector3 RandomPos(Vector3 pos)
    {
        // The integer Random.Range(0, 360) gives 0 to 359, so the angle runs from -90 to 269
        // degrees about the Y axis. The offset is pos's own direction turned by that angle and
        // scaled to randomRange; a zero pos normalizes to zero and gets no offset.
        float angle = UnityEngine.Random.Range(0, 360) - 90;
        Quaternion q = Quaternion.Euler(0, angle, 0);
        Vector3 offset = pos;
        offset.Normalize ();
        offset = q * offset;
        offset *= randomRange;

        pos = pos + offset;

        return pos;
    }

    private void CreateEnemy(int enemyId, int pointIdx, int gunId)
    {
        // A birth point of -1 means a random point. Up to birthPoints.Count tries are made to find
        // one at least MinDist from the hero, and the last try is used if none qualifies.
        if (pointIdx == -1)
        {
            for (int i = 0; i < birthPoints.Count; i++)
            {
                pointIdx = UnityEngine.Random.Range(0, birthPoints.Count);
                Vector3 hero_pos = levelSys.GetHero().Transform.localPosition;
                if (Vector3.Distance(hero_pos, birthPoints[pointIdx].Position) >= MinDist)
                {
                    break;
                }
            }
        }
        // With no birth points, a leftover -1 or an index past the list, nothing spawns, but
        // enemyCount still drops and the row counts as handled.
        if (pointIdx < birthPoints.Count)
        {
            Agent enemy = levelSys.CreateEnemy(enemyId, birthPoints[pointIdx].Position);
            // The row's gun, as a story batch arms its monsters.
            if (gunId != 0)
            {
                levelSys.SwitchAgentGun(enemy, gunId);
            }
            if (!roundCount.ContainsKey(curRound))
            {
                roundCount[curRound] = 0;
            }
            // The enemy is counted under the round current at spawn time and remembered, so
            // onMSG_ENEMY_DEATH can subtract it.
            ++roundCount[curRound];
            roundEnemys[enemy] = curRound;
        }
        enemyCount--;
    }
}
