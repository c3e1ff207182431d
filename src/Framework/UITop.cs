using System;
using UnityEngine;

/// <summary>
/// The top bar of a screen: a return button ("btnReturn", calls the action given to SetReturn)
/// and the player's gold ("lblGold"), diamonds ("lblDiamond") and combat power of the equipped
/// guns ("lblCombat"). Screens also call Awake by hand; it can run more than once.
/// </summary>
public class UITop : MonoBehaviour
{
    private Action onReturn;
    private UILabel lblGold;
    private UILabel lblDiamond;
    private UILabel lblCombat;

    public void Awake()
    {
        lblGold = transform.Find("lblGold").GetComponent<UILabel>();
        lblDiamond = transform.Find("lblDiamond").GetComponent<UILabel>();
        lblCombat = transform.Find("lblCombat").GetComponent<UILabel>();
        UIHelper.AddClickCallback(transform, "btnReturn", OnClickReturn);
        RefreshGold(CurrencyMgr.Instance.Gold);
        lblDiamond.text = ConstStringTable.GetNumIntern(CurrencyMgr.Instance.Diamond);
        RefreshCombat();
    }

    // Gold and diamonds follow the player's as they change (a reward, a purchase).
    private void Update()
    {
        RefreshGold(CurrencyMgr.Instance.Gold);
    }

    public void SetReturn(Action action)
    {
        onReturn = action;
    }

    public void RefreshGold(float gold)
    {
        lblGold.text = ConstStringTable.GetNumIntern((int)gold);
        lblDiamond.text = ConstStringTable.GetNumIntern(CurrencyMgr.Instance.Diamond);
    }

    public void RefreshCombat()
    {
        lblCombat.text = ConstStringTable.GetNumIntern(GunMgr.Instance.GetEquipWeaponCombat());
    }

    private void OnClickReturn(GameObject go)
    {
        if (onReturn != null)
        {
            onReturn();
        }
    }
}
