/*
 * Holds one activity's state and its missions. Missions are found by a linear search on ID that
 * returns the first match. GetOrCreateMission appends a mission with State and Complate at zero
 * when none matches.
 */
using System.Collections.Generic;

/// <summary>
/// One activity's record: id, state and missions. Save writes the whole model.
/// </summary>
public class StorageLevelRewardActionData
{
    /// <summary>
    /// StorageLevelRewardActionModel sets this on Load and when it creates a record; Save depends
    /// on it.
    /// </summary>
    internal StorageModel m_Owner;

    public int ID;
    public int State;
    public List<StorageLevelRewardMissionData> Missions = new List<StorageLevelRewardMissionData>();

    public void Save()
    {
        m_Owner.Save();
    }

    internal StorageLevelRewardMissionData GetMission(int missionId)
    {
        for (int i = 0; i < Missions.Count; i++)
        {
            if (Missions[i].ID == missionId)
            {
                return Missions[i];
            }
        }
        return null;
    }

    internal StorageLevelRewardMissionData GetOrCreateMission(int missionId)
    {
        StorageLevelRewardMissionData mission = GetMission(missionId);
        if (mission == null)
        {
            mission = new StorageLevelRewardMissionData();
            mission.ID = missionId;
            Missions.Add(mission);
        }
        return mission;
    }
}
