using UnityEngine;

/// <summary>
/// The panel an endless hero's fall opens while relives are left (UI/Prefab/ClearanceFail): it
/// tells how many are left; btn_relive answers the offer with button 1 (relive), btn_back with 0
/// (end the run).
/// </summary>
public class ClearanceFailPanel : UIBase
{
    public UILabel lblRelive;
    private System.Action<int, object> m_answer;

    public override void Awake()
    {
        base.Awake();
        UIHelper.AddClickCallback(transform, "btn_relive", go => Answer(1));
        UIHelper.AddClickCallback(transform, "btn_back", go => Answer(0));
    }

    public void Offer(int reliveLeft, System.Action<int, object> answer)
    {
        lblRelive.text = "剩余复活次数:" + reliveLeft;
        m_answer = answer;
    }

    private void Answer(int btnIdx)
    {
        if (m_answer != null)
        {
            m_answer(btnIdx, null);
        }
    }
}
