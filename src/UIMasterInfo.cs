/*
 * Exposes the "btnAchieve" button and its "Dot" child, found in Awake, for other code to use.
 */
using UnityEngine;

public class UIMasterInfo : UIBase
{
    public GameObject btnTask;
    public GameObject redDot;

	void Awake()
    {
        base.Awake();
        btnTask = transform.Find("btnAchieve").gameObject;
        redDot = transform.Find("btnAchieve/Dot").gameObject;
    }
}
