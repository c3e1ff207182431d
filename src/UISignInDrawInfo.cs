/*
 * Holds the sign-in popup's widgets, found by child name on Awake and exposed as public fields for
 * ActiveSignInDrawMode to wire and fill.
 */
using UnityEngine;
using tf;

public class UISignInDrawInfo : UIBase
{
    Transform _transform;

    [HideInInspector]
    public GameObject m_bReceive;
    [HideInInspector]
    public GameObject m_bClose;
    [HideInInspector]
    public GameObject m_bRule;
    [HideInInspector]
    public UISprite m_noReceive;
    [HideInInspector]
    public UILabel m_lRulesText;
    [HideInInspector]
    public UILabel m_lActTime;

    /// <summary>
    /// Calls the base Awake first, then looks up each named child under this transform.
    /// </summary>
    public new void Awake()
    {
        base.Awake();
        _transform = base.transform;

        m_bReceive = UIHelper.ChildObj(_transform, "BReceive");
        m_bClose = UIHelper.ChildObj(_transform, "BClose");
        m_bRule = UIHelper.ChildObj(_transform, "BRule");
        m_noReceive = _transform.SubComponentGet<UISprite>("NoReceive");
        m_lRulesText = _transform.SubComponentGet<UILabel>("LRulesText");
        m_lActTime = _transform.SubComponentGet<UILabel>("LActTime");
    }
}
