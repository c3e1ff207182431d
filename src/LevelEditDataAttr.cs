/*
 * Marks a Unity scene object with editor metadata: its edit category, role and group numbers, a
 * validity flag and a flock index. The category also picks the name prefix the object is given,
 * through the static GetObjectName, which GetName calls with the instance's own category.
 */
using UnityEngine;
using LuaInterface;

public class LevelEditDataAttr : MonoBehaviour 
{
	public LevelEditDataAttr()
	{

	}


    /// <summary>
    /// Defaults to Player, the enum's first value, when never set.
    /// </summary>
    public EditType editType;
    public int RoleID = 0;
    public bool ValidFlag;
    public int nGroupID;
    /// <summary>
    /// Each component gets its own FlockIndex built from -1, -1, -1 and 0.
    /// </summary>
    public FlockIndex IndexID = new FlockIndex(-1, -1, -1, 0);

    #region EditType

    /// <summary>
    /// Each value carries a StaticCaption attribute holding its display label.
    /// </summary>
    public enum EditType
    {
        [StaticCaption("主角")]
        Player,
        [StaticCaption("怪物")]
        Enemy,
        [StaticCaption("怪群触发器")]
        Trigger,
        [StaticCaption("场景怪")]
        SceneEnemy,
        [StaticCaption("怪群")]
        SceneFlock,
        [StaticCaption("阻挡点")]
        SceneBlock,
        [StaticCaption("怪群组")]
        SceneFlockGroup,

        [StaticCaption("跳转点")]
        SceneSwitch,

        [StaticCaption("巡逻点")]
        PatrolPoint,
        [StaticCaption("备用组")]
        SpareGroup,
        [StaticCaption("备用点")]
        SparePoint,

        [StaticCaption("NPC")]
        NPC,
        [StaticCaption("Npc巡逻点")]
        NpcPatrolPoint,

        [StaticCaption("安全区")]
        SafeArea,
        [StaticCaption("野外怪群触发器")]
        FieldTrigger,
        
        [StaticCaption("野外怪群")]
        FeildEnemyFlock,
        [StaticCaption("野外怪")]
        FieldEnemy,
        [StaticCaption("随机宝箱")]
        RandomBox
    }
    #endregion

    public string GetName()
    {
        return GetObjectName(editType);
    }

    /// <summary>
    /// Player maps to a complete name, and the other mapped types map to a prefix ending in an
    /// underscore.
    /// </summary>
    public static string GetObjectName(EditType type)
    {
        switch (type)
        {
            case EditType.Player: return "Player";
            case EditType.Enemy: return "Enemy_";
            case EditType.Trigger: return "TriggerObject_";
            case EditType.SceneEnemy: return "SceneEnemy_";
            case EditType.SceneFlock: return "SceneFlock_";
            case EditType.SceneFlockGroup: return "SceneFlockGroup_";
            case EditType.SceneSwitch: return "SceneSwitch_";
            case EditType.PatrolPoint: return "PatrolPoint_";
            case EditType.NpcPatrolPoint: return "NpcPatrolPoint_";
            case EditType.SpareGroup: return "SpareGroup_";
            case EditType.SparePoint: return "SparePoint_";
            case EditType.NPC: return "NPC_";
        }
        // SceneBlock, SafeArea, FieldTrigger, FeildEnemyFlock, FieldEnemy and RandomBox have no
        // case, so they reach here, log an error and return "UNKNOW".
        Debugger.LogError("invalid edit type" + type);
        return "UNKNOW";
    }


}
