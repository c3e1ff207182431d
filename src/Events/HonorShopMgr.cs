/*
 * Shows the honour shop window. LoadUI stores the shop and player-data replies, then either
 * redraws the open window or requests the prefab once, and OnLoadShop keeps the window and draws
 * it. isExist blocks a second request while loading; Close clears it and the window, so the next
 * LoadUI loads again.
 */
using tf;

/// <summary>
/// Opens the PVP honour shop with the shop list and the player's honour from the two server
/// replies the lobby collected.
/// </summary>
public class HonorShopMgr
{
    static HonorShopMgr instance;
    public static HonorShopMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new HonorShopMgr();
            }
            return instance;
        }
    }

    UIHonorShop shop;
    bool isExist;
    CSQueryShopRes shopRes;
    CSGetPlayerDataRes honorRes;

    public void LoadUI(CSQueryShopRes shopInfo, CSGetPlayerDataRes honorInfo)
    {
        shopRes = shopInfo;
        honorRes = honorInfo;
        if (shop != null)
        {
            ShowShop();
            return;
        }
        if (isExist)
        {
            return;
        }
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/HonorShop", OnLoadShop);
    }

    void OnLoadShop(UIBase obj)
    {
        shop = obj as UIHonorShop;
        ShowShop();
    }

    void ShowShop()
    {
        shop.gameObject.SetActive(true);
        shop.SetShopItem(shopRes);
        // Honour is the first entry of data_list, or 0 when the list is empty.
        shop.myHonorNum.text = honorRes.data_list.Count == 0 ? "0" : honorRes.data_list[0].DataNum.ToString();
    }

    public void Close()
    {
        if (shop != null)
        {
            shop.Close();
            shop = null;
        }
        isExist = false;
    }
}
