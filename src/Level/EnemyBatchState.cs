/// <summary>
/// State of an enemy wave reported to statistics.
/// </summary>
public enum EnemyBatchState
{
    Born = 0,
    Death = 1,
}
