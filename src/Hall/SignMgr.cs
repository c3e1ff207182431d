using System;
using UnityEngine;

/// <summary>
/// Manager of the daily sign-in screen, opened over the main menu. The screen itself is not part
/// of this build: LoadUI opens its view ("UI/Prefab/Sign"). Its btnSign signs today in, which is
/// kept in local storage (TFire_SignTime, the short date pattern "d" of today, as the main menu
/// compares it); its return button closes it and shows the main menu again.
/// </summary>
public class SignMgr : PlainScreenMgr
{
    private static SignMgr instance;
    private StorageModel signTime;

    /// <summary>
    /// Today as the server gave it.
    /// </summary>
    private DateTime today = DateTime.Today;

    public SignMgr()
    {
        signTime = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_SignTime);
        // The window pops up over the main menu and goes with it.
        Messenger.AddListener<string>("MSG_LOAD_MAIN_EXIT", (string msg) => Leave());
    }

    public static SignMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SignMgr();
            }
            return instance;
        }
    }

    /// <summary>
    /// True while today is not signed in yet.
    /// </summary>
    public bool isShow
    {
        get { return !string.Equals(signTime.SaveValue, DateTime.Today.ToString("d")); }
    }

    public void SetToday(DateTime date)
    {
        today = date;
    }

    public void LoadUI()
    {
        LoadUI("UI/Prefab/Sign");
    }

    protected override void OnLoad()
    {
        UIEventListener.Get(screen.transform.Find("btnSign").gameObject).onClick = OnClickSign;
        screen.transform.Find("btnSign").gameObject.SetActive(isShow);
        screen.transform.Find("lblDate").GetComponent<UILabel>().text = today.ToString("yyyy-MM-dd");
    }

    void OnClickSign(GameObject go)
    {
        signTime.SaveValue = DateTime.Today.ToString("d");
        signTime.Save();
        go.SetActive(false);
    }
}
