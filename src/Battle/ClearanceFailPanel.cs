using UnityEngine;

/// <summary>
/// The panel shown when a level is lost: its button closes it and returns to the hall.
/// </summary>
public class ClearanceFailPanel : UIBase
{
    public override void Awake()
    {
        base.Awake();
        UIHelper.AddClickCallback(transform, "btn_back", OnClickBack);
    }

    private void OnClickBack(GameObject go)
    {
        Close();
        HallSys.Instance.GotoScene();
    }
}
