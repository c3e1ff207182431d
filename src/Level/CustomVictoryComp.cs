using System.Collections.Generic;

/// <summary>
/// Holds the level's victory condition (from the level data; all enemies dead when none is given)
/// and checks it every frame.
/// </summary>
public class CustomVictoryComp : ModeCompBase
{
    private VictoryCondition m_condition;

    public CustomVictoryComp() { }

    public override void Initialize()
    {
        base.Initialize();
        m_type = ModeComponentType.COMP_VICTORY;
        // Used when the level data gives no victory type.
        string type = VictoryConditionType.KillAllEnemy.ToString();
        List<string> param = new List<string>();
        LevelDataInfo info = LevelBatchDataCenter.CreateLevelObjectWithFile(LevelSys.Instance.GetCurLevelAttr().levelDataName);
        if (info != null && !string.IsNullOrEmpty(info.victoryType))
        {
            type = info.victoryType;
            // Params are taken only together with a type. Null params keep the empty list, so
            // VictoryCondition always receives a list.
            if (info.victoryParam != null)
            {
                param = info.victoryParam;
            }
        }
        m_condition = new VictoryCondition(type, param);
        m_condition.Init();
    }

    public override void Uninitialize()
    {
        base.Uninitialize();
        if (m_condition != null)
        {
            // Uninit runs only when Initialize has created the condition.
            m_condition.Uninit();
        }
    }

    public override void Update()
    {
        base.Update();
        // A matched condition is not checked again, so a victory stays won.
        if (m_condition != null && !m_condition.IsMatched)
        {
            m_condition.CheckConditionMatched();
        }
    }

    public VictoryCondition GetCurCondition()
    {
        return m_condition;
    }

    public bool IsVictory()
    {
        return m_condition != null && m_condition.IsMatched;
    }
}
