using UnityEngine;

/// <summary>
/// The level clearance screen (UI/Prefab/LevelClearance): win or lose, the title of the mode
/// (endless score or normal), the task panel, the place in an escape match, and a button back to
/// the hall.
/// </summary>
public class UIClearance : UIBase
{
    [HideInInspector]
    public LevelType levelType;

    public GameObject endlessTitle;     //无尽标题 (子节点 score)
    public GameObject normalTitle;      //普通标题
    public GameObject task;             //任务面板
    public GameObject win;              //胜利
    public GameObject lose;             //失败
    public UILabel rankLabel;           //突围名次

    public override void Awake()
    {
        base.Awake();
        UIHelper.AddClickCallback(transform, "btn_back", OnClickBack);
    }

    public void Show(bool bSucc)
    {
        gameObject.SetActive(true);
        win.SetActive(bSucc);
        lose.SetActive(!bSucc);
        rankLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Escape mode: shows the hero's place; only first place is a win.
    /// </summary>
    public void Escape(int rank)
    {
        Show(rank == 1);
        normalTitle.SetActive(false);
        endlessTitle.SetActive(false);
        rankLabel.gameObject.SetActive(true);
        rankLabel.text = "第" + rank.ToString() + "名";
    }

    private void OnClickBack(GameObject go)
    {
        Close();
        HallSys.Instance.GotoScene();
    }
}
