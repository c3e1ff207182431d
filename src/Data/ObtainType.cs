/// <summary>
/// How goods were obtained, for the statistics (DataStatistics.obtainType).
/// </summary>
public enum ObtainType
{
    DebrisCompound,
}
