/// <summary>
/// Which screen a purchase starts from, for the statistics (DataStatistics.buyPointType).
/// </summary>
public enum BuyPointType
{
    None = 0,
    MainUI,
    Develop,
}
