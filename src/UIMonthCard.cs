/*
 * Month-card window view: Awake finds its child widgets by hierarchy path under Mianu and Receive
 * and exposes them for the controller to drive. Unity's OnEnable and OnDisable are forwarded to
 * assignable callbacks, and CreateItem clones a reward template into the prize grid.
 */
using UnityEngine;

public class UIMonthCard : UIBase
{
    private Transform _transform;
    [HideInInspector]
    public GameObject m_btnCloseB;
    [HideInInspector]
    public GameObject m_btnSubscribeB;
    [HideInInspector]
    public GameObject m_btnCancelB;
    [HideInInspector]
    public UISprite m_btnYesB;
    [HideInInspector]
    public GameObject m_btnbuyB;
    [HideInInspector]
    public UISprite m_btnYesLabelS;
    [HideInInspector]
    public UILabel m_receiveBtnT;
    [HideInInspector]
    public UILabel m_lblRemindT;
    [HideInInspector]
    public UILabel m_btnYesLabelT;
    [HideInInspector]
    public UILabel m_LblRemindT;
    [HideInInspector]
    public UITexture m_ico;
    [HideInInspector]
    public GameObject m_mianu;
    [HideInInspector]
    public GameObject m_receive;
    [HideInInspector]
    public UIGrid m_prize;
    /// <summary>
    /// Template reward item kept as the source that CreateItem clones.
    /// </summary>
    private GameObject m_item;
    /// <summary>
    /// Set by the controller to add or remove its listeners whenever the window is enabled or
    /// disabled; either may be null.
    /// </summary>
    public System.Action onEnable;
    public System.Action onDisable;
    public void Awake()
    {
        base.Awake();

        _transform = transform;
        // Paths must match the prefab hierarchy; if a child is renamed, Find returns null and
        // accessing gameObject or GetComponent on it throws.
        m_btnCloseB = _transform.Find("Mianu/BtnClose").gameObject;
        m_btnSubscribeB = _transform.Find("Mianu/BtnSubscribe").gameObject;


        m_btnCancelB = _transform.Find("Receive/BtnCancel").gameObject;
        m_btnYesB = _transform.Find("Receive/BtnYes").GetComponent<UISprite>();
        m_btnbuyB = _transform.Find("Mianu/Btnbuy").gameObject;
        m_item = _transform.Find("Receive/Prize/item").gameObject;
        m_receiveBtnT = _transform.Find("Receive/BtnYes/ReceiveBtn").GetComponent<UILabel>();
        m_lblRemindT = _transform.Find("Receive/LblRemind").GetComponent<UILabel>();
        m_btnYesLabelT = _transform.Find("Mianu/Btnbuy/BtnYesLabel").GetComponent<UILabel>();
        m_LblRemindT = _transform.Find("Receive/LblRemind").GetComponent<UILabel>();
        m_ico = _transform.Find("Mianu/Ico").GetComponent<UITexture>();
        m_btnYesLabelS = _transform.Find("Mianu/Btnbuy/sp").GetComponent<UISprite>();

        m_mianu = _transform.Find("Mianu").gameObject;
        m_receive = _transform.Find("Receive").gameObject;
        m_prize = _transform.Find("Receive/Prize").GetComponent<UIGrid>();
    }

    private void OnEnable()
    {
        if (onEnable != null)
        {
            onEnable();
        }
    }

    private void OnDisable()
    {
        if (onDisable != null)
        {
            onDisable();
        }
    }

    public GameObject CreateItem()
    {
        // Adds a copy of the template as a child of the grid, which the caller must reposition
        // afterwards.
        GameObject go = NGUITools.AddChild(m_prize.gameObject, m_item.gameObject);
        // Activated so the clone shows even if the template itself is hidden.
        go.gameObject.SetActive(true);
        return go;
    }
}
