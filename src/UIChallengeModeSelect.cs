/*
 * Screen for choosing a challenge mode. On wake it looks up its child widgets by fixed hierarchy
 * paths, then sets the top bar's return action to close the screen through its manager.
 */
using UnityEngine;

public class UIChallengeModeSelect : UIBase
{
    public UITop uitop;
    public UIButton btnEndless;
    public UIButton btnBking;
    public UIButton btnBoss;
    public GameObject rewardRate;
    public UILabel lblRate;
    public UILabel lblGunKing;
    private Transform cacheTrans;
    public GameObject lockBossChallenge;
    public GameObject lockGunKing;

    private void Awake()
    {
        base.Awake();
        cacheTrans = this.transform;
        // Each lookup uses a fixed child path under this object. If a path is missing, Find
        // returns null and the chained call throws.
        uitop = cacheTrans.Find("Top").GetComponent<UITop>();
        btnEndless = cacheTrans.Find("btnEndless").GetComponent<UIButton>();
        btnBking = cacheTrans.Find("btnBking").GetComponent<UIButton>();
        btnBoss = cacheTrans.Find("btnBoss").GetComponent<UIButton>();
        rewardRate = cacheTrans.Find("RewadRate").gameObject;
        lockBossChallenge = cacheTrans.Find("btnBoss/Lock").gameObject;
        lockGunKing = cacheTrans.Find("btnBking/Lock").gameObject;
        lblRate = cacheTrans.Find("RewadRate/lblRate").GetComponent<UILabel>();
        lblGunKing = cacheTrans.Find("btnBking/lblGunking").GetComponent<UILabel>();
        // The top bar is woken here, before its return callback is set.
        uitop.Awake();
        uitop.SetReturn(Return);
    }
    private void Return()
    {
        UIChallengeModeSelectMgr.Instance.Close();
    }
}
