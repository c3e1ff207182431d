/// <summary>
/// Goods ids (rows of the Goods table) of the real-money packs the game sells by name.
/// </summary>
public static class GameGoodsID
{
    public const int VIPGift = 1001;
    public const int FirstPayGift = 1002;
    public const int RazorGift = 1003;
    public const int BlackDragonGift = 1004;
    public const int GreenDogGifr = 1005;
    public const int StormGun = 1006;
    public const int MaxGunLevel = 1007;
    public const int MaxGunQuality = 1008;
    public const int Gold29 = 1009;
    public const int Diamond29 = 1010;
}
