using UnityEngine;

/// <summary>
/// The hero's panel of the battle screen: name and health, which follows each hit the hero takes.
/// </summary>
public class player_status : MonoBehaviour
{
    public UILabel nameLabel;   //名字
    public UILabel hpLabel;     //血量
    public UISprite hpBar;      //血条

    private float m_Health;
    private int m_MaxHealth;

    private void Awake()
    {
        Messenger.AddListener<Agent, AgentActionInjury>("MSG_PLAYER_DAMAGE", OnPlayerDamage);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener<Agent, AgentActionInjury>("MSG_PLAYER_DAMAGE", OnPlayerDamage);
    }

    private void OnPlayerDamage(Agent hero, AgentActionInjury injury)
    {
        Init(hero.BlackBoard.Health, m_MaxHealth, nameLabel != null ? nameLabel.text : null);
    }

    public void Init(float health, int maxHealth, string heroName)
    {
        m_Health = health;
        m_MaxHealth = maxHealth;
        if (nameLabel != null)
        {
            nameLabel.text = heroName;
        }
        if (hpLabel != null)
        {
            hpLabel.text = ((int)health).ToString() + "/" + maxHealth.ToString();
        }
        if (hpBar != null)
        {
            hpBar.fillAmount = maxHealth > 0 ? Mathf.Clamp01(health / maxHealth) : 0f;
        }
    }

    /// <summary>
    /// True when the centre of the bounds lies in front of the camera and inside its view.
    /// </summary>
    public bool IsVisibleFrom(Bounds bounds, Camera camera)
    {
        Vector3 p = camera.WorldToViewportPoint(bounds.center);
        return p.z > 0f && p.x >= 0f && p.x <= 1f && p.y >= 0f && p.y <= 1f;
    }

    public void Show(bool bShow)
    {
        gameObject.SetActive(bShow);
    }
}
