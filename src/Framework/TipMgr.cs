using UnityEngine;

/// <summary>
/// Short messages on screen: a label under the UI root ("Tip" for tips, "TipText" for placed
/// texts) shows the text and hides again after a while.
/// </summary>
public class TipMgr
{
    /// <summary>
    /// Kinds of tip texts (passed to setTipInfo as int).
    /// </summary>
    public enum Language
    {
        tip24 = 24,
    }

    public const float TipTime = 2f;

    private static TipMgr instance;

    public static TipMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TipMgr();
            }
            return instance;
        }
    }

    private UILabel tipLabel;
    private object tipTimer;
    private UILabel textLabel;
    private object textTimer;

    /// <summary>
    /// The kind passed with the tip on show (0 for a plain tip).
    /// </summary>
    public int CurTipType { get; private set; }

    public void setTipInfo(string text)
    {
        setTipInfo(text, 0);
    }

    public void setTipInfo(string text, int tipType)
    {
        CurTipType = tipType;
        if (tipLabel == null)
        {
            tipLabel = CreateLabel("Tip");
        }
        tipLabel.text = text;
        tipLabel.gameObject.SetActive(true);
        tipTimer = Show(tipLabel, tipTimer, TipTime);
    }

    /// <summary>
    /// A reply code other than success, shown as a tip.
    /// </summary>
    public void SetNetTipInfo(int retCode)
    {
        setTipInfo("网络错误(" + retCode + ")");
    }

    /// <summary>
    /// Shows text at a place on screen, in a size and colour, for duration seconds.
    /// </summary>
    public void setTipTextInfo(string text, int fontSize, Vector3 position, Color32 color, bool keep, float duration)
    {
        if (textLabel == null)
        {
            textLabel = CreateLabel("TipText");
        }
        textLabel.text = text;
        textLabel.fontSize = fontSize;
        textLabel.color = color;
        textLabel.transform.localPosition = position;
        textLabel.gameObject.SetActive(true);
        if (keep)
        {
            if (textTimer != null)
            {
                Timer.Instance.Remove(textTimer);
                textTimer = null;
            }
        }
        else
        {
            textTimer = Show(textLabel, textTimer, duration);
        }
    }

    private object Show(UILabel label, object timer, float duration)
    {
        if (timer != null)
        {
            Timer.Instance.Remove(timer);
        }
        return Timer.Instance.Add(duration, 1, () =>
        {
            if (label != null)
            {
                label.gameObject.SetActive(false);
            }
        });
    }

    private UILabel CreateLabel(string name)
    {
        GameObject go = new GameObject(name);
        GameObject root = GameObject.Find(UIManager.UIRootPath);
        if (root != null)
        {
            go.transform.SetParent(root.transform, false);
        }
        return go.AddComponent<UILabel>();
    }
}
