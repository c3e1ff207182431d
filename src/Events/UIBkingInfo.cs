using UnityEngine;

/// <summary>
/// Gun-king panel of the PVP lobby: the gun king record's wins and losses.
/// </summary>
public class UIBkingInfo : UIBase
{
    public UILabel lblWin;
    public UILabel lblFailed;

    void Awake()
    {
        base.Awake();
        lblWin = transform.Find("lblWin").GetComponent<UILabel>();
        lblFailed = transform.Find("lblFailed").GetComponent<UILabel>();
    }

    public void SetScore(int win, int failed)
    {
        lblWin.text = win.ToString();
        lblFailed.text = failed.ToString();
    }
}
