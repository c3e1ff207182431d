using System.Collections.Generic;

/// <summary>
/// Level progress: the levels won, kept in local storage ("TFire_LevelPattern", ids joined by ','),
/// and from them the levels unlocked. Within one level type (LevelAttr.levelType), in id order,
/// the first level is open and each later one opens when the one before it is won. A level counts
/// as won when MSG_BATTLE_VICTORY is broadcast for it (for an escape, when it was won).
/// </summary>
public class LevelPatternMgr
{
    private const string StorageKey = "TFire_LevelPattern";

    private static LevelPatternMgr instance;
    private StorageModel storage;
    private List<int> successLevels = new List<int>();

    public LevelPatternMgr()
    {
        storage = new StorageModel();
        storage.Load(StorageKey);
        if (!string.IsNullOrEmpty(storage.SaveValue))
        {
            string[] ids = storage.SaveValue.Split(',');
            for (int i = 0; i < ids.Length; i++)
            {
                successLevels.Add(int.Parse(ids[i]));
            }
        }
        Messenger.AddListener<LevelType, int>("MSG_BATTLE_VICTORY", OnBattleVictory);
    }

    public static LevelPatternMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LevelPatternMgr();
            }
            return instance;
        }
    }

    void OnBattleVictory(LevelType type, int levelID)
    {
        // An escape ends with this broadcast won or lost; a lost one counts for nothing.
        if (!EscapeComp.CountsAsVictory(type))
        {
            return;
        }
        SetLevelSuccess(levelID);
    }

    void SetLevelSuccess(int levelID)
    {
        if (successLevels.Contains(levelID))
        {
            return;
        }
        successLevels.Add(levelID);
        storage.SaveValue = string.Join(",", successLevels);
        storage.Save();
    }

    public bool IslevelSuccess(int levelID)
    {
        return successLevels.Contains(levelID);
    }

    /// <summary>
    /// The last unlocked level of the type, or null when the type has no level. The config has
    /// one difficulty per level, so every level of the type is on the path.
    /// </summary>
    public LevelAttr GetHighestUnlockLevel(LevelType type, LevelDiffculty diffculty)
    {
        List<LevelAttr> levels = DataCenter.Instance.LevelAttrDB.Query(
            "select * from " + LevelAttr.tableName + " where levelType = @p0 order by id", (int)type);
        LevelAttr highest = null;
        for (int i = 0; i < levels.Count; i++)
        {
            if (i > 0 && !IslevelSuccess(levels[i - 1].id))
            {
                break;
            }
            highest = levels[i];
        }
        return highest;
    }

    /// <summary>
    /// The story level the player has reached: the highest unlocked normal level, 0 if none.
    /// </summary>
    public int GetNormalLevelID()
    {
        LevelAttr level = GetHighestUnlockLevel(LevelType.Level_Normal_Type, LevelDiffculty.Level_Normal);
        if (level == null)
        {
            return 0;
        }
        return level.id;
    }
}
