using UnityEngine;

/// <summary>
/// Manager of the fragment source popup of the weapon screen ("UI/Prefab/Piece"): it shows the
/// gun's fragments held and needed; its return button closes it, back to the weapon screen.
/// </summary>
public class PieceMgr
{
    private static PieceMgr instance;
    private UIBase piece;
    private bool isExist = false;
    private GunData curGun;

    public static PieceMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PieceMgr();
            }
            return instance;
        }
    }

    public void LoadUI(GunData gun)
    {
        curGun = gun;
        if (isExist)
        {
            ShowPiece();
            return;
        }
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/Piece", OnLoadPiece);
    }

    void OnLoadPiece(UIBase obj)
    {
        piece = obj;
        UIEventListener.Get(piece.transform.Find("btnReturn").gameObject).onClick = OnClickReturn;
        ShowPiece();
    }

    /// <summary>
    /// Name of the gun and its fragments "held/needed" (the goods of its weaponPieces cost).
    /// </summary>
    void ShowPiece()
    {
        if (piece == null || curGun == null)
        {
            return;
        }
        WeaponConfig weapon = curGun.WeaponConfig;
        piece.transform.Find("lblName").GetComponent<UILabel>().text = weapon.weaponName;
        GoodsFactory.GoodsStandard[] cost = GoodsFactory.GetCostGoods(weapon.weaponPieces);
        string count = string.Empty;
        if (cost.Length > 0)
        {
            count = ItemMgr.Instance.GetItemNum(cost[0].GoodsID) + "/" + cost[0].Number;
        }
        piece.transform.Find("lblCount").GetComponent<UILabel>().text = count;
    }

    void OnClickReturn(GameObject go)
    {
        Close();
    }

    public void Close()
    {
        if (piece != null)
        {
            piece.Close(20);
            piece = null;
        }
        curGun = null;
        isExist = false;
    }
}
