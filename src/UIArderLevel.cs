/*
 * Looks up a screen's toggles, labels, map texture and ranking button by fixed child paths when
 * Unity calls Awake, then lets callers change the centre map image.
 */
using UnityEngine;

public class UIArderLevel : UIBase
{
    public UITop top;
    public UIToggle btnRandom;
    public UIToggle btnGround;
    public UIToggle btnSwimming;
    public UITexture txtMapIcon;
    public UILabel lblMapName;
    public UILabel lblCount;
    private Transform cacheTrans;
    public GameObject btnRankingList;
    
    private void Awake()
    {
        base.Awake();
        cacheTrans = transform;
        // Transform.Find returns null for a missing path, so GetComponent would then throw; each
        // path must match the object's hierarchy.
        top = cacheTrans.Find("Top").GetComponent<UITop>();
        btnRandom = cacheTrans.Find("LeftContent/Grid/btnRandom").GetComponent<UIToggle>();
        btnGround = cacheTrans.Find("LeftContent/Grid/btnGround").GetComponent<UIToggle>();
        btnSwimming = cacheTrans.Find("LeftContent/Grid/btnSwimming").GetComponent<UIToggle>();
        txtMapIcon = cacheTrans.Find("CenterContent/txtMapIcon").GetComponent<UITexture>();
        lblMapName = cacheTrans.Find("CenterContent/lblMapName").GetComponent<UILabel>();
        lblCount = cacheTrans.Find("CenterContent/lblCount").GetComponent<UILabel>();
        btnRankingList = cacheTrans.Find("CenterContent/btnRankingList").gameObject;
    }
    
    /// <summary>
    /// Relies on Awake having assigned txtMapIcon, which overwrites any value set in the Inspector.
    /// </summary>
    public void SetMapTexture(string icon)
    {
        UIHelper.SetTexture(txtMapIcon, icon, false);
    }
}
