namespace tf
{
    /// <summary>
    /// Price units of goods (Goods.unit); 8 is real money.
    /// </summary>
    public enum EnmPriceType
    {
        Emn_RMP = 8,
    }
}
