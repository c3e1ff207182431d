using UnityEngine;

/// <summary>
/// Phone number and address form for a physical prize; UIActiveMgr wires its buttons.
/// </summary>
public class UIUploadPhone : UIBase
{
    public UILabel lblTitle;
    public GameObject btnCommit;
    public GameObject btnClose;
    public UIInput iptPhone;
    public UIInput iptAddress;

    void Awake()
    {
        base.Awake();
        lblTitle = transform.Find("lblTitle").GetComponent<UILabel>();
        btnCommit = transform.Find("btnCommit").gameObject;
        btnClose = transform.Find("btnClose").gameObject;
        iptPhone = transform.Find("iptPhone").GetComponent<UIInput>();
        iptAddress = transform.Find("iptAddress").GetComponent<UIInput>();
    }
}
