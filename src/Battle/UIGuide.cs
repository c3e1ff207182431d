using UnityEngine;

/// <summary>
/// The guide overlay (UI/Prefab/Guide, found as "Client/UI Root/Guide"): the mask background
/// "bg" that raised widgets are moved onto, the pointing arrow "fire", the tapping finger
/// "fingersClick" and the fire-button effect "ef_dianji_kaihuo".
/// </summary>
public class UIGuide : UIBase
{
    public GameObject bg;               //遮罩
    public GameObject fire;             //箭头
    public GameObject fingersClick;     //手指

    /// <summary>
    /// Lays the overlay out for a substep: the mask only for masked steps, and no pointer until
    /// the step's action places one.
    /// </summary>
    public void dealGuideAttrLayout(GuideAttr attr)
    {
        gameObject.SetActive(true);
        bg.SetActive(attr.maskType != 0);
        fire.SetActive(false);
        fingersClick.SetActive(false);
    }

    public void Hide()
    {
        fire.SetActive(false);
        fingersClick.SetActive(false);
        gameObject.SetActive(false);
    }
}
