using UnityEngine;

/// <summary>
/// Endless-mode score and wave records: one point per enemy the hero kills; the score shown at
/// clearance is the one entered at the last checkpoint (every fifth wave); the best wave and the
/// checkpoint wave are kept in PlayerPrefs.
/// </summary>
public class EndlessComp : ModeCompBase
{
    public const string KEY_MAX_WAVE = "EndlessMaxWave";
    public const string KEY_WAVE = "EndlessWave";
    public const string KEY_HIGH_SCORE = "EndlessHighScore";

    public float LastScore;
    public float CurScore;

    public EndlessComp() { }

    public override void Initialize()
    {
        base.Initialize();
        m_type = ModeComponentType.COMP_ENDLESS;
        LastScore = 0;
        CurScore = 0;
        Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
    }

    public override void Uninitialize()
    {
        base.Uninitialize();
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
    }

    private void onMSG_ENEMY_DEATH(Agent enemy, AgentActionDeath info)
    {
        if (info != null && info.Attacker != null && info.Attacker.IsOwner)
        {
            CurScore += 1;
        }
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
        LastScore = CurScore;
        if (LastScore > PlayerPrefs.GetFloat(KEY_HIGH_SCORE, 0))
        {
            PlayerPrefs.SetFloat(KEY_HIGH_SCORE, LastScore);
            PlayerPrefs.Save();
        }
    }

    public void SaveEndlessWave(int wave)
    {
        PlayerPrefs.SetInt(KEY_WAVE, wave);
        PlayerPrefs.Save();
    }
}
