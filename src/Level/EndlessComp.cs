using UnityEngine;

/// <summary>
/// Endless-mode score and wave records: one point per enemy the hero kills (LastScore, shown at
/// clearance); every fifth wave the score is kept as the entry score of the saved checkpoint wave;
/// the best wave and the best score are kept in PlayerPrefs, and at the end of the run the best
/// score is uploaded to the endless ranking (rank type 2). The battle screen shows the best score and
/// this run's score.
/// </summary>
public class EndlessComp : ModeCompBase
{
    public const string KEY_MAX_WAVE = "EndlessMaxWave";
    public const string KEY_WAVE = "EndlessWave";
    public const string KEY_ENTER_SCORE = "EndlessEnterScore";
    public const string KEY_HIGH_SCORE = "EndlessHighScore";
    private const int RANK_TYPE_ENDLESS = 2;

    public float LastScore;
    private bool m_uploaded;

    public EndlessComp() { }

    public override void Initialize()
    {
        base.Initialize();
        m_type = ModeComponentType.COMP_ENDLESS;
        LastScore = 0;
        m_uploaded = false;
        Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
        Messenger.AddListener<LevelType, int>("MSG_BATTLE_VICTORY", onMSG_BATTLE_VICTORY);
        Messenger.AddListener<bool>("MSG_LEVEL_CLEARANCE", onMSG_LEVEL_CLEARANCE);
        Messenger.AddListener("MSG_BATTLEUI_INITED", ShowScores);
    }

    public override void Uninitialize()
    {
        base.Uninitialize();
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
        Messenger.RemoveListener<LevelType, int>("MSG_BATTLE_VICTORY", onMSG_BATTLE_VICTORY);
        Messenger.RemoveListener<bool>("MSG_LEVEL_CLEARANCE", onMSG_LEVEL_CLEARANCE);
        Messenger.RemoveListener("MSG_BATTLEUI_INITED", ShowScores);
    }

    private void ShowScores()
    {
        UIBattle ui = BattleMgr.Ins.uiBattle;
        if (ui != null)
        {
            ui.highScore.text = PlayerPrefs.GetFloat(KEY_HIGH_SCORE, 0).ToString();
            ui.lastScore.text = LastScore.ToString();
        }
    }

    private void onMSG_ENEMY_DEATH(Agent enemy, AgentActionDeath info)
    {
        if (!m_uploaded && info != null && info.Attacker != null && info.Attacker.IsOwner)
        {
            LastScore += 1;
            ShowScores();
        }
    }

    private void onMSG_BATTLE_VICTORY(LevelType type, int levelId)
    {
        Settle();
    }

    private void onMSG_LEVEL_CLEARANCE(bool bSucc)
    {
        Settle();
    }

    /// <summary>
    /// Once per run (time over, hero death or all waves cleared): raises the stored best score and
    /// uploads the best score; the clearance tells whether the upload went through.
    /// </summary>
    private void Settle()
    {
        if (m_uploaded)
        {
            return;
        }
        m_uploaded = true;
        if (LastScore > PlayerPrefs.GetFloat(KEY_HIGH_SCORE, 0))
        {
            PlayerPrefs.SetFloat(KEY_HIGH_SCORE, LastScore);
            PlayerPrefs.Save();
        }
        tf.CSUploadScoreReq req = new tf.CSUploadScoreReq();
        req.rank_type = RANK_TYPE_ENDLESS;
        req.score = (int)PlayerPrefs.GetFloat(KEY_HIGH_SCORE, 0);
        Net.HttpHelper.HH.SendMsg(tf.CSCmdType.CS_UPLOAD_SCORE_REQ, req);
    }

    public void SaveMaxWave(int wave)
    {
        if (wave > PlayerPrefs.GetInt(KEY_MAX_WAVE, 0))
        {
            PlayerPrefs.SetInt(KEY_MAX_WAVE, wave);
            PlayerPrefs.Save();
        }
    }

    public void UpdateEnterScore()
    {
        PlayerPrefs.SetFloat(KEY_ENTER_SCORE, LastScore);
        PlayerPrefs.Save();
    }

    public void SaveEndlessWave(int wave)
    {
        PlayerPrefs.SetInt(KEY_WAVE, wave);
        PlayerPrefs.Save();
    }
}
