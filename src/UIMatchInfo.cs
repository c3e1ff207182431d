using UnityEngine;

/// <summary>
/// Match summary: mode, map name and one row per UIMatchInfoItem under Grid, in hierarchy order.
/// </summary>
public class UIMatchInfo : UIBase
{
    public UILabel lblMode;
    public UILabel lblMapName;
    public UIMatchInfoItem[] matchInfoItems;
    public GameObject btnClose;

    private Transform caechTr;

    void Awake()
    {
        base.Awake();
        caechTr = transform;

        lblMode = caechTr.Find("lblMode").GetComponent<UILabel>();
        lblMapName = caechTr.Find("lblMapName").GetComponent<UILabel>();
        matchInfoItems = caechTr.Find("Grid").GetComponentsInChildren<UIMatchInfoItem>();
        // The mask behind the panel is used as the close button.
        btnClose = caechTr.Find("sprMask").gameObject;
    }
}
