using System;

/// <summary>
/// Index of a level-editor object inside its flock: group, flock, batch and order.
/// </summary>
[Serializable]
public class FlockIndex
{
    public int GroupID;
    public int FlockID;
    public int BatchID;
    public int Index;

    public FlockIndex(int groupID, int flockID, int batchID, int index)
    {
        GroupID = groupID;
        FlockID = flockID;
        BatchID = batchID;
        Index = index;
    }
}
