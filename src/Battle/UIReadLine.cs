using UnityEngine;

/// <summary>
/// The read bar shown while the hero stays in a trap or interaction zone.
/// </summary>
public class UIReadLine : MonoBehaviour
{
    public UISprite bar;        //进度
    public UILabel label;       //百分比

    public void SetTime(float passTime, float allTime)
    {
        float pro = allTime > 0f ? Mathf.Clamp01(passTime / allTime) : 1f;
        if (bar != null)
        {
            bar.fillAmount = pro;
        }
        if (label != null)
        {
            label.text = ((int)(pro * 100f)).ToString() + "%";
        }
    }
}
