using UnityEngine;

/// <summary>
/// The weapon screen's "Success" panel after a gun is advanced or crafted: shows the gun's name and
/// grade; a click on the panel hides it.
/// </summary>
public class PremiumSucc : MonoBehaviour
{
    private GunData curGunData;
    private UILabel lblName;
    private UILabel lblGrade;

    private void Awake()
    {
        lblName = transform.Find("lblName").GetComponent<UILabel>();
        lblGrade = transform.Find("lblGrade").GetComponent<UILabel>();
        UIEventListener.Get(gameObject).onClick = OnClickClose;
    }

    public void SetCurGunData(GunData gunData)
    {
        curGunData = gunData;
        lblName.text = curGunData.WeaponConfig.weaponName;
        lblGrade.text = ((int)curGunData.WeaponQualityGrade).ToString();
    }

    void OnClickClose(GameObject go)
    {
        gameObject.SetActive(false);
    }
}
