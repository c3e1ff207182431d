/// <summary>
/// Statistics of one competitive mode; Save writes the whole athletics model.
/// </summary>
public class StorageAthleticsData
{
    internal StorageModel m_Owner;

    public StorageAthleticsModel.AthleticsMode Mode;
    public int HistoryHighestScore;
    public int TotalKill;
    public int TotalMVP;
    public int TotalVictory;
    public int TotalDefeat;
    public int TotalBattle;
    public int Score;

    public void Save()
    {
        m_Owner.Save();
    }
}
