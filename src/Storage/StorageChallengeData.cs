/// <summary>
/// The difficulty to play next on one boss level; Save writes the whole challenge model.
/// </summary>
public class StorageChallengeData
{
    internal StorageModel m_Owner;

    public int LevelID;
    public int Difficulty;

    public void Save()
    {
        m_Owner.Save();
    }
}
