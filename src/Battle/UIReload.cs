using UnityEngine;

/// <summary>
/// The reload progress bar: fills up while a reload runs and shows the seconds left.
/// </summary>
public class UIReload : MonoBehaviour
{
    public UISprite bar;        //进度
    public UILabel timeLabel;   //剩余时间

    /// <summary>
    /// remaining: seconds left of the reload; reloadSpeed: the whole reload time.
    /// </summary>
    public void UpdatePro(float remaining, float reloadSpeed)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        if (bar != null)
        {
            bar.fillAmount = reloadSpeed > 0f ? Mathf.Clamp01(1f - remaining / reloadSpeed) : 1f;
        }
        if (timeLabel != null)
        {
            timeLabel.text = remaining.ToString("F1");
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
