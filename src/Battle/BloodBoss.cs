using UnityEngine;

/// <summary>
/// The boss health bar: the boss's health is split into a number of bars; the top one drains
/// and the label counts the bars left.
/// </summary>
public class BloodBoss : MonoBehaviour
{
    public UILabel nameLabel;   //boss名字
    public UISprite hpBar;      //当前一管血
    public UILabel countLabel;  //剩余血管数 x5

    private float m_MaxHp;
    private int m_BarCount = 1;
    private float m_Health;

    public void SetBossBlood(string name, int barCount, float maxHp)
    {
        m_MaxHp = maxHp;
        m_BarCount = barCount > 0 ? barCount : 1;
        if (nameLabel != null)
        {
            nameLabel.text = name;
        }
        Refresh(maxHp);
    }

    public void Refresh(float health)
    {
        m_Health = Mathf.Max(0f, health);
        float perBar = m_MaxHp / m_BarCount;
        int bars = perBar > 0f ? Mathf.CeilToInt(m_Health / perBar) : 0;
        float fill = bars > 0 ? (m_Health - (bars - 1) * perBar) / perBar : 0f;
        if (hpBar != null)
        {
            hpBar.fillAmount = fill;
        }
        if (countLabel != null)
        {
            countLabel.text = "x" + bars.ToString();
        }
    }
}
