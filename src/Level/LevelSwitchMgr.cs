/*
 * Spawns one trigger object for each switch in the current level's data and indexes the switches
 * by id. The constructor publishes the new manager through the static Instance. Initilize builds
 * the switches once, and Dispose destroys them and clears Instance only if no newer manager has
 * replaced it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's switches, created from the level data once the battle screen is up; the newest
/// manager is reachable through Instance.
/// </summary>
public class LevelSwitchMgr
{
    public static LevelSwitchMgr Instance;

    private Dictionary<int, BaseSwitch> m_switches = new Dictionary<int, BaseSwitch>();

    public LevelSwitchMgr()
    {
        Instance = this;
    }

    public void Initilize()
    {
        // Calling again after switches exist, or with no current level, does nothing.
        if (m_switches.Count > 0 || LevelSys.Instance == null || LevelSys.Instance.GetCurLevelAttr() == null)
        {
            return;
        }
        LevelDataInfo info = LevelBatchDataCenter.CreateLevelObjectWithFile(LevelSys.Instance.GetCurLevelAttr().levelDataName);
        if (info == null || info.switches == null)
        {
            return;
        }
        for (int i = 0; i < info.switches.Length; i++)
        {
            LevelSwitchInfo data = info.switches[i];
            GameObject obj = new GameObject("Switch_" + data.id);
            obj.transform.position = data.Position;
            BaseSwitch sw = obj.AddComponent<BaseSwitch>();
            sw.ID = data.id;
            sw.Radius = data.radius;
            // A repeated id replaces the earlier entry in the lookup.
            m_switches[data.id] = sw;
        }
    }

    public BaseSwitch GetLevelSwitchByID(int id)
    {
        BaseSwitch sw;
        // An unknown id leaves sw at null, which is returned.
        m_switches.TryGetValue(id, out sw);
        return sw;
    }

    public void Dispose()
    {
        foreach (BaseSwitch sw in m_switches.Values)
        {
            if (sw != null)
            {
                Object.Destroy(sw.gameObject);
            }
        }
        m_switches.Clear();
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
