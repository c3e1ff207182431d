using System;
using UnityEngine;

/// <summary>
/// The reward window ("UI/Prefab/Reward"): a title, one row per goods (icon and "name xcount"
/// cloned from the inactive row "Grid/Item"), an effect shown for a celebration, and a close
/// button that closes it and then calls the caller's onClose.
/// </summary>
public class UIRewardMgr
{
    /// <summary>
    /// Get: goods just obtained; ViewReward: a preview of goods that can be won.
    /// </summary>
    public enum ShowState
    {
        Get,
        ViewReward,
    }

    private static UIRewardMgr instance;

    public static UIRewardMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIRewardMgr();
            }
            return instance;
        }
    }

    private UIBase window;

    public void LoadUIByReward(Reward reward, bool showEffect, string title, ShowState state)
    {
        LoadUIByReward(GoodsFactory.RewardConvertGoods(reward), null, showEffect, title, state);
    }

    public void LoadUIByReward(GoodsFactory.GoodsStandard[] goods, Action onClose, bool showEffect, string title, ShowState state = ShowState.Get)
    {
        CloseSelf();
        UIManager.Instance.LoadUI("UI/Prefab/Reward", (UIBase ui) =>
        {
            window = ui;
            Transform tr = ui.transform;
            tr.Find("lblTitle").GetComponent<UILabel>().text = !string.IsNullOrEmpty(title) ? title : (state == ShowState.Get ? "恭喜获得" : "奖励预览");
            tr.Find("effect").gameObject.SetActive(showEffect);
            UIGrid grid = tr.Find("Grid").GetComponent<UIGrid>();
            GameObject template = tr.Find("Grid/Item").gameObject;
            template.SetActive(false);
            for (int i = 0; i < goods.Length; i++)
            {
                GameObject row = NGUITools.AddChild(grid.gameObject, template);
                row.name = ConstStringTable.GetNumIntern(i);
                row.SetActive(true);
                UIHelper.SetTexture(row.transform.Find("icon").GetComponent<UITexture>(), GoodsFactory.GetIconName(goods[i]));
                row.transform.Find("lblName").GetComponent<UILabel>().text = GoodsFactory.GetGoodsName(goods[i]) + "x" + goods[i].Number;
            }
            grid.Reposition();
            UIHelper.AddClickCallback(tr, "btnClose", (GameObject go) =>
            {
                CloseSelf();
                if (onClose != null)
                {
                    onClose();
                }
            });
        });
    }

    public void CloseSelf()
    {
        if (window != null)
        {
            window.Close();
            window = null;
        }
    }
}
