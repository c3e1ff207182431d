/*
 * Displays one achievement entry and hands the claim click back to its owner. Awake looks up the
 * child widgets by name and hooks the get button to OnClickGet. RefresUI has to run before a click
 * does anything, because it stores the entry that OnClickGet passes to GetRewardCall.
 */
using UnityEngine;

/// <summary>
/// One achievement row: description, progress, reward, and a claim button that reports the
/// row's entry through GetRewardCall.
/// </summary>
public class UIAchievementItem : MonoBehaviour
{
    public UILabel lblDesc;
    public UILabel lblProgress;
    public UILabel lblReward;
    public UITexture texReward;
    public GameObject btnGet;
    public GameObject btnDone;
    public GameObject btnUnfinished;

    public System.Action<TaskEntry> GetRewardCall;
    TaskEntry entry;

    void Awake()
    {
        lblDesc = transform.Find("lblDesc").GetComponent<UILabel>();
        lblProgress = transform.Find("lblProgress").GetComponent<UILabel>();
        lblReward = transform.Find("lblReward").GetComponent<UILabel>();
        texReward = transform.Find("texReward").GetComponent<UITexture>();
        btnGet = transform.Find("btnGet").gameObject;
        btnDone = transform.Find("btnDone").gameObject;
        btnUnfinished = transform.Find("btnUnfinished").gameObject;
        UIEventListener.Get(btnGet).onClick = OnClickGet;
    }

    public void RefresUI(TaskEntry taskEntry)
    {
        entry = taskEntry;
        gameObject.SetActive(true);
        lblDesc.text = entry.desc;
        // Progress is capped at the goal, so a progress of 7 against a goal of 5 shows as "5/5".
        lblProgress.text = Mathf.Min(entry.Progress, entry.goal) + "/" + entry.goal;
        lblReward.text = GoodsFactory.GetGoodsName(entry.reward) + "*" + entry.reward.Number;
        UIHelper.SetTexture(texReward, GoodsFactory.GetIconName(entry.reward), false);
        // The entry's CanGet, isGot and IsFinish flags pick which of the three buttons show;
        // btnUnfinished shows only while the task is neither claimed nor finished.
        btnGet.SetActive(entry.CanGet);
        btnDone.SetActive(entry.isGot);
        btnUnfinished.SetActive(!entry.isGot && !entry.IsFinish);
    }

    void OnClickGet(GameObject go)
    {
        if (GetRewardCall != null && entry != null)
        {
            GetRewardCall(entry);
        }
    }
}
