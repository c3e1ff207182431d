/*
 * Melee match-info panel. Awake only looks up the target label, the item rows under Grid and the
 * mask object used as the close button; all filling is left to callers.
 */
using UnityEngine;

public class UIMeleeMatchInfo : UIBase
{
    public UILabel lblTargetNum;
    public UIMatchInfoItem[] matchInfoItems;
    public Transform transCache;
    public GameObject btnClose;

    void Awake()
    {
        base.Awake();

        transCache = transform;
        lblTargetNum = transCache.Find("lblTargetNum").GetComponent<UILabel>();
        matchInfoItems = transCache.Find("Grid").GetComponentsInChildren<UIMatchInfoItem>();
        btnClose = transCache.Find("sprMask").gameObject;
    }
}
