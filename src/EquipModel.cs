/// <summary>
/// Builds a SQL select on the equip config table filtered by type and level, then runs it through
/// the shared equip config database and returns the matching rows.
/// </summary>
public class EquipModel  {

    public EquipModel()
    {

    }

    public System.Collections.Generic.List<EquipConfig> QueryEquipConfig(int type, int level)
    {
        System.Text.StringBuilder sbStr = LuaInterface.StringBuilderCache.Acquire(256);
        sbStr.Append("select * from ");
        sbStr.Append(EquipConfig.tableName);
        sbStr.Append(" where type = ");
        // For example, type 3 and level 5 yield "select * from <table> where type = 3 and level =
        // 5".
        sbStr.Append(type);
        sbStr.Append(" and level = ");
        sbStr.Append(level);
        string sql = LuaInterface.StringBuilderCache.GetStringAndRelease(sbStr);

        return DataCenter.Instance.EquipConfigDB.Query(sql);
    }
}
