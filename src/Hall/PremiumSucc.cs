using UnityEngine;

/// <summary>
/// The weapon screen's "Success" panel after a gun is advanced or crafted: shows the gun's name and
/// grade (a crafted gun's from the "MSG_CREATE_WEAPON" broadcast while shown); a click on the panel
/// hides it.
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

    private void OnEnable()
    {
        Messenger.AddListener<GunData>("MSG_CREATE_WEAPON", SetCurGunData);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener<GunData>("MSG_CREATE_WEAPON", SetCurGunData);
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
