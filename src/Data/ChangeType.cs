/// <summary>
/// What the current goods change is for, for the statistics (DataStatistics.changeType). None (0)
/// is no change recorded.
/// </summary>
public enum ChangeType
{
    None = 0,
    StrenghtGun,
    RisingGun,
    Combinegun,
    SmashEeggs,
    HonoShop,
}
