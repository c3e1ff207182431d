/*
 * Shows PVP grade rewards. SetAwardItem maps the player's score to a grade from 1 to 6 and stores
 * it as both the true grade and the viewed grade, then fills the reward list and the grade strip.
 * The left and right buttons move the viewed grade by one id and redraw it. The claim buttons
 * appear only while the viewed grade is the true grade, and they then take back their cached
 * states. A claim sends a request, and its response listener is registered only while the panel is
 * enabled. On success the goods are granted and a reward popup is shown, and the popup's callback
 * switches the panel to the "already claimed" state.
 */
using UnityEngine;
using System.Collections.Generic;
using tf;
using Net;

public class UIHonorAward : UIBase {

    private UIButton btnClose;
    private UIButton btnGetAward;
    private UIGrid grid;
    private UITexture item;
    private List<UITexture> itemList;
    private UILabel rank;
    private UILabel nowExp;
    private UILabel nextExp;
    private Transform itemLast;
    private Transform itemNow;
    private Transform itemNext;
    private UIButton btnLeft;
    private UIButton btnRight;
    private GameObject arrowLeft;
    private GameObject arrowRight;
    private GameObject btnHaveGet;
    private GameObject bias;
    /// <summary>
    /// Grade currently on screen, moved by the left and right buttons.
    /// </summary>
    private PVPGradReward curGradReward;
    /// <summary>
    /// Grade that matches the player's score; only this grade can show claim buttons.
    /// </summary>
    private PVPGradReward trueGradReward;
    /// <summary>
    /// Cached visibility of the claim buttons, set by SetBtnState and restored by RefreshButton;
    /// both are false until SetBtnState runs.
    /// </summary>
    private bool btnGetState;
    private bool btnHadState;

	void Awake () {
        base.Awake();
        InitComp();
	}

    /// <summary>
    /// Passed as the reward popup callback after a successful claim; it shows "claimed", hides the
    /// claim button and recaches the state.
    /// </summary>
    public void RefreshGetButton()
    {
        btnHaveGet.SetActive(true);
        btnGetAward.gameObject.SetActive(false);
        SetBtnState();
    }

    /// <summary>
    /// Snapshots the current button visibility so that RefreshButton can restore it after the
    /// player browses back to the true grade.
    /// </summary>
    public void SetBtnState()
    {
        btnGetState = btnGetAward.gameObject.activeSelf;
        btnHadState = btnHaveGet.activeSelf;
    }

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so claim responses are handled only while the
        // panel is visible.
        HttpHelper.HH.AddListener(CSCmdType.CS_GET_SCORE_REWARD_RES, GetCallBack);
    }

    void OnDisable()
    {
        HttpHelper.HH.RemoveListener(CSCmdType.CS_GET_SCORE_REWARD_RES, GetCallBack);
    }
    
    void InitComp()
    {
        btnClose = UIHelper.SubComponentGet<UIButton>(transform, "btn_close");
        btnGetAward = UIHelper.SubComponentGet<UIButton>(transform, "btn_get");
        grid = UIHelper.SubComponentGet<UIGrid>(transform, "scroll/grid");
        item = UIHelper.SubComponentGet<UITexture>(transform, "scroll/grid/item");

        UIHelper.AddClickCallbackSelf(btnClose.transform, CloseUI);
        UIHelper.AddClickCallbackSelf(btnGetAward.transform, GetAward);
        itemList = new List<UITexture>();
        // The template item is the first pooled reward slot; RefreshScrollView clones it when more
        // slots are needed.
        itemList.Add(item);

        bias = transform.Find("rank/bias").gameObject;
        rank = UIHelper.SubComponentGet<UILabel>(transform, "rank/rank");
        nowExp = UIHelper.SubComponentGet<UILabel>(transform, "rank/now_exp");
        nextExp = UIHelper.SubComponentGet<UILabel>(transform, "rank/next_exp");

        itemLast = transform.Find("rank/item_last");
        itemNow = transform.Find("rank/item_now");
        itemNext = transform.Find("rank/item_next");
        arrowLeft = transform.Find("rank/arrow").gameObject;
        arrowRight = transform.Find("rank/arrow1").gameObject;
        btnHaveGet = transform.Find("btn_had").gameObject;
        btnLeft = UIHelper.SubComponentGet<UIButton>(transform, "rank/left");
        btnRight = UIHelper.SubComponentGet<UIButton>(transform, "rank/right");

        // Both arrows share one handler, which tells them apart by object name.
        UIHelper.AddClickCallbackSelf(btnLeft.transform, RefreshUI);
        UIHelper.AddClickCallbackSelf(btnRight.transform, RefreshUI);
    }

    void RefreshUI(GameObject go)
    {
        // CompareTo returns 0 only when the name equals "left"; any other name steps right.
        if(go.name.CompareTo("left") == 0)
        {
            // Needs curGradReward set by SetAwardItem; the arrows at grades 1 and 6 are hidden,
            // which keeps the id inside 1 to 6.
            curGradReward = HonorAwardMgr.Instance.GetGradData(curGradReward.id-1);
            RefreshScrollView(curGradReward);
            UpTxtInfo(curGradReward);
        }
        else
        {
            curGradReward = HonorAwardMgr.Instance.GetGradData(curGradReward.id+1);
            RefreshScrollView(curGradReward);
            UpTxtInfo(curGradReward);
        }
        RefreshButton();
    }

    public void RefreshButton()
    {
        // Hides both buttons while browsing other grades, so a claim can only be made from the
        // true grade.
        if(trueGradReward.id != curGradReward.id)
        {
            btnGetAward.gameObject.SetActive(false);
            btnHaveGet.SetActive(false);
        }
        else
        {
            btnGetAward.gameObject.SetActive(btnGetState);
            btnHaveGet.SetActive(btnHadState);
        }
    }

    void GetAward(GameObject go)
    {
        //领取奖励
        CSGetScoreRewardReq req = new CSGetScoreRewardReq();
        HttpHelper.HH.SendMsg(CSCmdType.CS_GET_SCORE_REWARD_REQ, req, true); 
    }

    void GetCallBack(Message msg)
    {
        if (msg != null)
        {
            CSGetScoreRewardRes res = msg.Body<CSGetScoreRewardRes>();
            if (res != null && res.RetCode == 0)
            {
                //领取成功
                GoodsFactory.GoodsStandard[] reward = new GoodsFactory.GoodsStandard[res.goods_info_list.Count];
                for (int i = 0; i < reward.Length; i++)
                {
                    reward[i].GoodsID = res.goods_info_list[i].goods_id;
                    reward[i].GoodsType = (GoodsFactory.Types)res.goods_info_list[i].goods_type;
                    reward[i].Number = res.goods_info_list[i].goods_num;
                }
                GoodsFactory.AddGoods(reward);
                // RefreshGetButton runs as the popup callback, switching to the claimed state.
                UIRewardMgr.Instance.LoadUIByReward(reward, RefreshGetButton, false, string.Empty, UIRewardMgr.ShowState.Get);
                UIPVPMgr.Instance.RefreshPVPAwardDot();
            }
        }     
    }

    void CloseUI(GameObject go)
    {
        this.gameObject.SetActive(false);
    }

    public void SetAwardItem(CSQueryRankRes res)
    {
        // The score label is set even when no grade matches; in that case the rest of the panel is
        // left unchanged.
        PVPGradReward gradReward = GetGrad(res.my_rank.score);
        nowExp.text = res.my_rank.score.ToString();
        if(gradReward != null)
        {
            curGradReward = gradReward;
            // The true grade and the viewed grade start out equal, so RefreshButton shows the
            // cached claim state.
            trueGradReward = gradReward;
            RefreshScrollView(curGradReward);
            UpTxtInfo(curGradReward);
        }   
    }

    void RefreshScrollView(PVPGradReward gradReward)
    {
        Reward reward = HonorAwardMgr.Instance.GetRewardData(gradReward.reward);
        GoodsFactory.GoodsStandard[] rewards = GoodsFactory.RewardConvertGoods(reward);
        // Grows the pool to the reward count. With 1 slot and 3 rewards, 2 clones are added.
        for (int i = itemList.Count; i < rewards.Length;i++ )
        {
            UITexture icon = NGUITools.AddChild(grid.gameObject, item.gameObject).GetComponent<UITexture>();
            itemList.Add(icon);
        }
        for (int i = 0; i < rewards.Length; i++)
        {
            itemList[i].gameObject.SetActive(true);
            UIHelper.SetTexture(itemList[i], GoodsFactory.GetIconName(rewards[i]), false);
            itemList[i].GetComponentInChildren<UILabel>().text = GoodsFactory.GetGoodsName(rewards[i]) + "*" + rewards[i].Number.ToString();
        }
        // Hides leftover slots. With 3 slots and a later 2 rewards, slot 3 is hidden.
        for (int i = rewards.Length; i < itemList.Count; i++)
        {
            itemList[i].gameObject.SetActive(false);
        }
    }

    void UpTxtInfo(PVPGradReward gradReward)
    {
        rank.text = gradReward.gradName;
        // On the true grade only the score is shown, shifted to x 15. On any other grade the slash
        // and that grade's pointDown appear, and the score moves to x -2.
        if (gradReward.id == trueGradReward.id)
        {
            nextExp.gameObject.SetActive(false);
            bias.SetActive(false);
            nowExp.transform.localPosition = new Vector3(15, -85, 0);
        }
        else
        {
            nowExp.transform.localPosition = new Vector3(-2, -85, 0);
            nextExp.gameObject.SetActive(true);
            bias.SetActive(true);
            nextExp.text = gradReward.pointDown.ToString();
        }
        UIHelper.SetTexture(itemNow.GetComponentInChildren<UITexture>(), gradReward.gradIcon, false);
        // Grade 1 has no previous grade and grade 6 has no next grade, so the matching arrow,
        // button and icon are hidden.
        if (gradReward.id == 1)
        {
            itemLast.gameObject.SetActive(false);
            arrowLeft.gameObject.SetActive(false);
            btnLeft.gameObject.SetActive(false);

            itemNext.gameObject.SetActive(true);
            arrowRight.gameObject.SetActive(true);
            btnRight.gameObject.SetActive(true);
            PVPGradReward nextGrad = HonorAwardMgr.Instance.GetGradData(gradReward.id + 1);
            UIHelper.SetTexture(itemNext.GetComponentInChildren<UITexture>(), nextGrad.gradIcon, false);
        }
        else if (gradReward.id == 6)
        {
            itemNext.gameObject.SetActive(false);
            arrowRight.gameObject.SetActive(false);
            btnRight.gameObject.SetActive(false);

            itemLast.gameObject.SetActive(true);
            arrowLeft.gameObject.SetActive(true);
            btnLeft.gameObject.SetActive(true);
            PVPGradReward lastGrad = HonorAwardMgr.Instance.GetGradData(gradReward.id - 1);
            UIHelper.SetTexture(itemLast.GetComponentInChildren<UITexture>(), lastGrad.gradIcon, false);
        }
        else
        {
            // Coming back from an end grade, the hidden side is shown again.
            if (!itemLast.gameObject.activeSelf)
            {
                itemLast.gameObject.SetActive(true);
                arrowLeft.gameObject.SetActive(true);
                btnLeft.gameObject.SetActive(true);
            }

            if (!itemNext.gameObject.activeSelf)
            {
                itemNext.gameObject.SetActive(true);
                arrowRight.gameObject.SetActive(true);
                btnRight.gameObject.SetActive(true);
            }
            PVPGradReward lastGrad = HonorAwardMgr.Instance.GetGradData(gradReward.id - 1);
            UIHelper.SetTexture(itemLast.GetComponentInChildren<UITexture>(), lastGrad.gradIcon, false);
            PVPGradReward nextGrad = HonorAwardMgr.Instance.GetGradData(gradReward.id + 1);
            UIHelper.SetTexture(itemNext.GetComponentInChildren<UITexture>(), nextGrad.gradIcon, false);
        }
    }

    /// <summary>
    /// Upper bounds are inclusive. Score 700 gives grade 2, and 701 gives grade 3. Scores above
    /// 999999999 return null.
    /// </summary>
    PVPGradReward GetGrad(int score)
    {
        if(score <= 300)
        {
            return HonorAwardMgr.Instance.GetGradData(1);
        }
        else if(score <= 700)
        {
            return HonorAwardMgr.Instance.GetGradData(2);
        }
        else if (score <= 1200)
        {
            return HonorAwardMgr.Instance.GetGradData(3);
        }
        else if (score <= 1950)
        {
            return HonorAwardMgr.Instance.GetGradData(4);
        }
        else if (score <= 2200)
        {
            return HonorAwardMgr.Instance.GetGradData(5);
        }
        else if (score <= 999999999)
        {
            return HonorAwardMgr.Instance.GetGradData(6);
        }
        return null;
    }
}
