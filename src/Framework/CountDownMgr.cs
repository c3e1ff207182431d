using System;

/// <summary>
/// A countdown in seconds shown on a label as "HH:MM:SS" and ticked by Timer once a second; at 0
/// it calls its finish action. Instance is the main menu's novice-gift countdown; other screens
/// make their own.
/// </summary>
public class CountDownMgr
{
    private static CountDownMgr instance;

    public static CountDownMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CountDownMgr();
            }
            return instance;
        }
    }

    /// <summary>
    /// Seconds InitCountDown starts from.
    /// </summary>
    public long InitDelayTime;

    /// <summary>
    /// The activity behind the countdown has ended.
    /// </summary>
    public bool ActiveIsOver;

    /// <summary>
    /// The countdown runs without the server's time.
    /// </summary>
    public bool isNoNet;

    private long remainTime;
    private UILabel label;
    private Action onFinish;
    private object timer;

    public void InitCountDown(UILabel label, Action onFinish)
    {
        Begin(InitDelayTime, label, onFinish);
    }

    /// <summary>
    /// Keeps the running countdown and shows it on a (new) label with a (new) finish action.
    /// </summary>
    public void RefreshCountDown(UILabel label, Action onFinish)
    {
        this.label = label;
        this.onFinish = onFinish;
        Show();
    }

    public void RefreshCountDown(int seconds, UILabel label, Action onFinish)
    {
        Begin(seconds, label, onFinish);
    }

    public void EndCountDown()
    {
        if (timer != null)
        {
            Timer.Instance.Remove(timer);
            timer = null;
        }
        remainTime = 0;
    }

    /// <summary>
    /// Seconds left; 0 when no countdown runs.
    /// </summary>
    public long GetRemainTime()
    {
        return remainTime;
    }

    private void Begin(long seconds, UILabel label, Action onFinish)
    {
        EndCountDown();
        remainTime = seconds;
        this.label = label;
        this.onFinish = onFinish;
        Show();
        timer = Timer.Instance.Add(1f, -1, Tick);
    }

    private void Tick()
    {
        remainTime--;
        Show();
        if (remainTime <= 0)
        {
            EndCountDown();
            if (onFinish != null)
            {
                onFinish();
            }
        }
    }

    private void Show()
    {
        // The label goes with its screen while the countdown keeps running.
        if (label != null)
        {
            long t = remainTime < 0 ? 0 : remainTime;
            label.text = ConstStringTable.GetTimeIntern((int)(t / 3600)) + ":" + ConstStringTable.GetTimeIntern((int)(t % 3600 / 60)) + ":" + ConstStringTable.GetTimeIntern((int)(t % 60));
        }
    }
}
