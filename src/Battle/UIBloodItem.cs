using UnityEngine;

/// <summary>
/// The small health bar over the aimed enemy (or the escorted car).
/// </summary>
public class UIBloodItem : MonoBehaviour
{
    public UILabel nameLabel;   //名字
    public UISprite hpBar;      //血条

    public void Init(string name, float health, float maxHp)
    {
        if (nameLabel != null)
        {
            nameLabel.text = name;
        }
        if (hpBar != null)
        {
            hpBar.fillAmount = maxHp > 0f ? Mathf.Clamp01(health / maxHp) : 0f;
        }
    }
}
