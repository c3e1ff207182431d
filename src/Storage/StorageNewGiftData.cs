/// <summary>
/// One newcomer gift claim: its server time and the wait before the next claim.
/// </summary>
public class StorageNewGiftData
{
    public int ID;
    public long Time;
    public int NextDelay;
}
