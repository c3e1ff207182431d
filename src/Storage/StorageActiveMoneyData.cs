/// <summary>
/// Money spent and times joined in one activity.
/// </summary>
public class StorageActiveMoneyData
{
    public int ID;
    public float MoneyFly;
    public int JoinNum;
}
