/*
 * Caches the first box's UIMeleeBox and the second box's GameObject under "Down/Grid" for other
 * code to use.
 */
using UnityEngine;

public class UIEscapeInfo : UIBase
{
    private Transform cacheTr;

    //Box
    public UIMeleeBox meleeBoxArray;
    public GameObject box2;

	void Awake()
	{
        base.Awake();
        cacheTr = transform;
        meleeBoxArray = cacheTr.Find("Down/Grid/Box1").GetComponent<UIMeleeBox>();
        box2 = cacheTr.Find("Down/Grid/Box2").gameObject;
    }
}
