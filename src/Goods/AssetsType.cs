/// <summary>
/// Currency unit of a price (Goods.unit).
/// </summary>
public enum AssetsType
{
    Diamond = 1,
    Gole = 2,
    RMB = 8,
}
