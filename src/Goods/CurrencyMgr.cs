/// <summary>
/// Gold, diamonds and honour, and the gold, diamonds and real money spent so far, kept in local
/// storage.
/// </summary>
public class CurrencyMgr
{
    private static CurrencyMgr m_Instance;
    public static CurrencyMgr Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new CurrencyMgr();
            }
            return m_Instance;
        }
    }

    private StorageModel m_Gold;
    private StorageModel m_Diamond;
    private StorageModel m_Honor;
    private StorageModel m_CostGold;
    private StorageModel m_CostDiamond;
    private StorageModel m_CostRMB;

    /// <summary>
    /// Each balance and spent total is a StorageModel fetched once here, keyed by a
    /// GoodsFactory.Types value; all later reads and writes go through these same objects, and
    /// every write calls Save at once.
    /// </summary>
    public CurrencyMgr()
    {
        m_Gold = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_Gold);
        m_Diamond = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_Diamond);
        m_Honor = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_Honor);
        m_CostGold = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_CostGold);
        m_CostDiamond = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_CostDiamond);
        m_CostRMB = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_CostRMB);
    }

    public int Gold
    {
        get { return ReadInt(m_Gold); }
    }

    public int Diamond
    {
        get { return ReadInt(m_Diamond); }
    }

    public int Honor
    {
        get { return ReadInt(m_Honor); }
    }

    public int TotalCostGold
    {
        get { return ReadInt(m_CostGold); }
    }

    public int TotalCostDiamond
    {
        get { return ReadInt(m_CostDiamond); }
    }

    public float TotalCostRMB
    {
        // The real-money total is a float string in invariant culture, so "12.5" parses the same
        // under any device locale; an empty value reads as 0.
        get { return string.IsNullOrEmpty(m_CostRMB.SaveValue) ? 0f : float.Parse(m_CostRMB.SaveValue, System.Globalization.CultureInfo.InvariantCulture); }
    }

    public void AddGold(int num)
    {
        WriteInt(m_Gold, Gold + num);
    }

    public bool CanCostGold(int num)
    {
        return Gold >= num;
    }

    /// <summary>
    /// Takes the gold when there is enough (and counts it as spent); false and no change otherwise.
    /// </summary>
    public bool UseGold(int num)
    {
        if (!CanCostGold(num))
        {
            return false;
        }
        // The balance drops and the spent total grows by the same amount: with 100 gold,
        // UseGold(30) leaves 70 and adds 30 to TotalCostGold, while with 20 gold the check above
        // returns false and nothing is written.
        WriteInt(m_Gold, Gold - num);
        WriteInt(m_CostGold, TotalCostGold + num);
        return true;
    }

    public void AddDiamond(int num)
    {
        WriteInt(m_Diamond, Diamond + num);
    }

    public bool CanCostDiamond(int num)
    {
        return Diamond >= num;
    }

    public bool UseDiamond(int num)
    {
        if (!CanCostDiamond(num))
        {
            return false;
        }
        WriteInt(m_Diamond, Diamond - num);
        WriteInt(m_CostDiamond, TotalCostDiamond + num);
        return true;
    }

    public void AddHonor(int num)
    {
        WriteInt(m_Honor, Honor + num);
    }

    public bool CanCostHonor(int num)
    {
        return Honor >= num;
    }

    public bool UseHonor(int num)
    {
        if (!CanCostHonor(num))
        {
            return false;
        }
        // Unlike gold and diamonds, spent honour is not added to any total.
        WriteInt(m_Honor, Honor - num);
        return true;
    }

    /// <summary>
    /// Adds a real-money payment to the total spent.
    /// </summary>
    public void AddCostRMB(float rmb)
    {
        // Writing with invariant culture matches the parse in TotalCostRMB, so the stored total
        // round-trips on any locale.
        m_CostRMB.SaveValue = (TotalCostRMB + rmb).ToString(System.Globalization.CultureInfo.InvariantCulture);
        m_CostRMB.Save();
    }

    private static int ReadInt(StorageModel model)
    {
        // An empty stored value is a new player's balance of 0; otherwise the text is parsed as
        // the integer WriteInt stored.
        return string.IsNullOrEmpty(model.SaveValue) ? 0 : int.Parse(model.SaveValue);
    }

    private static void WriteInt(StorageModel model, int value)
    {
        // The Use methods call this twice in a row, balance first and spent total second, each
        // saved on its own.
        model.SaveValue = value.ToString();
        model.Save();
    }
}
