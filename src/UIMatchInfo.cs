/*
 * Binds the mode and map labels, the row items under "Grid" and the close control in Awake, for
 * other code to fill.
 */
using UnityEngine;

public class UIMatchInfo : UIBase
{
    public UILabel lblMode;
    public UILabel lblMapName;
    public UIMatchInfoItem[] matchInfoItems;
    public GameObject btnClose;

    private Transform cacheTr;

    void Awake()
    {
        base.Awake();
        cacheTr = transform;

        lblMode = cacheTr.Find("lblMode").GetComponent<UILabel>();
        lblMapName = cacheTr.Find("lblMapName").GetComponent<UILabel>();
        // GetComponentsInChildren skips inactive children by default, so rows that are inactive at
        // Awake are not in the array.
        matchInfoItems = cacheTr.Find("Grid").GetComponentsInChildren<UIMatchInfoItem>();
        // Closing is bound to the "sprMask" object, not to a dedicated button.
        btnClose = cacheTr.Find("sprMask").gameObject;
    }
}
