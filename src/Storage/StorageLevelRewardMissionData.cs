/// <summary>
/// One mission of an activity: reward state (StorageLevelRewardActionModel.MissionState) and progress.
/// </summary>
public class StorageLevelRewardMissionData
{
    public int ID;
    public int State;
    public int Complate;
}
