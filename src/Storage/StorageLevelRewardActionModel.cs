using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Per-activity (or PVP season rank) records: the activity state and, per mission, its reward
/// state and progress.
/// </summary>
public class StorageLevelRewardActionModel : StorageModel
{
    /// <summary>
    /// Mission reward states (the UI reads 0 not done, 1 claimable, 2 claimed); Running is the
    /// state of an activity in progress.
    /// </summary>
    public enum MissionState
    {
        UnDone = 0,
        NoGet = 0,
        CanReward = 1,
        CanGet = 1,
        Running = 1,
        Got = 2,
        HaveGeted = 2,
    }

    public List<StorageLevelRewardActionData> Datas = new List<StorageLevelRewardActionData>();

    public override void Load(string key)
    {
        base.Load(key);
        Datas = ReadJson<StorageLevelRewardActionModel>().Datas;
        for (int i = 0; i < Datas.Count; i++)
        {
            Datas[i].m_Owner = this;
        }
    }

    public override void Save()
    {
        WriteJson();
        base.Save();
    }

    /// <summary>
    /// The activity's record, or null when there is none.
    /// </summary>
    public StorageLevelRewardActionData GetLocalData(int activeId)
    {
        for (int i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].ID == activeId)
            {
                return Datas[i];
            }
        }
        return null;
    }

    public StorageLevelRewardActionData AddLocalData(int activeId, int state)
    {
        StorageLevelRewardActionData data = GetOrCreate(activeId);
        data.State = state;
        Save();
        return data;
    }

    /// <summary>
    /// Records the activity with its state and a not-done, zero-progress entry for each mission.
    /// </summary>
    public StorageLevelRewardActionData AddLocalData(int activeId, int state, ObscuredInt[] missionIds)
    {
        StorageLevelRewardActionData data = GetOrCreate(activeId);
        data.State = state;
        for (int i = 0; i < missionIds.Length; i++)
        {
            data.GetOrCreateMission((int)missionIds[i]);
        }
        Save();
        return data;
    }

    public void SetLocalData(int activeId, int activeState, int missionId, int missionState)
    {
        StorageLevelRewardActionData data = GetOrCreate(activeId);
        data.State = activeState;
        data.GetOrCreateMission(missionId).State = missionState;
        Save();
    }

    /// <summary>
    /// The mission's reward state, or -1 when the activity or mission has no record.
    /// </summary>
    public int GetLocalDataMissionState(int activeId, int missionId)
    {
        StorageLevelRewardMissionData mission = GetMission(activeId, missionId);
        if (mission == null)
        {
            return -1;
        }
        return mission.State;
    }

    /// <summary>
    /// The mission's progress, or 0 when the activity or mission has no record.
    /// </summary>
    public int GetLocalDataMissionComplate(int activeId, int missionId)
    {
        StorageLevelRewardMissionData mission = GetMission(activeId, missionId);
        if (mission == null)
        {
            return 0;
        }
        return mission.Complate;
    }

    public void AddLocalComplateData(int activeId, int missionId, int add)
    {
        StorageLevelRewardActionData data = GetOrCreate(activeId);
        data.GetOrCreateMission(missionId).Complate += add;
        Save();
    }

    private StorageLevelRewardMissionData GetMission(int activeId, int missionId)
    {
        StorageLevelRewardActionData data = GetLocalData(activeId);
        if (data == null)
        {
            return null;
        }
        return data.GetMission(missionId);
    }

    private StorageLevelRewardActionData GetOrCreate(int activeId)
    {
        StorageLevelRewardActionData data = GetLocalData(activeId);
        if (data == null)
        {
            data = new StorageLevelRewardActionData();
            data.ID = activeId;
            data.m_Owner = this;
            Datas.Add(data);
        }
        return data;
    }
}
