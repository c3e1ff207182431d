using UnityEngine;

/// <summary>
/// The aiming sight in the middle of the battle screen. One child per kind of sight (normal gun,
/// vehicle big gun, vehicle small gun); Show turns on the one of the current kind, Hide turns
/// them all off.
/// </summary>
public class MuzzleSight : MonoBehaviour
{
    public enum SightType
    {
        Normal,
        Sniper,
        Grenade,
        VehiclerBigGun,
        VehiclerSmallGun,
    }

    public GameObject normalSight;      //普通准星
    public GameObject bigGunSight;      //大炮 (tank)
    public GameObject smallGunSight;    //小炮 (tank2)

    private SightType m_SightType = SightType.Normal;
    private bool m_IsShow = true;
    private AgentBlackBoard m_BlackBoard;

    public void SetAgentBlackBoard(AgentBlackBoard blackBoard)
    {
        m_BlackBoard = blackBoard;
    }

    /// <summary>
    /// Tints every sprite of the sight (red while an enemy is aimed at).
    /// </summary>
    public void SetColor(Color color)
    {
        UISprite[] sprites = GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].color = color;
        }
    }

    public void Show()
    {
        m_IsShow = true;
        Refresh();
    }

    public void Hide()
    {
        m_IsShow = false;
        Refresh();
    }

    public void SetSightType(SightType type)
    {
        m_SightType = type;
        Refresh();
    }

    /// <summary>
    /// Picks the sight for a gun: type 4 scopes, type 99 grenades, the rest the normal sight.
    /// </summary>
    public void DectSightType(GunData gun)
    {
        SightType type = SightType.Normal;
        if (gun != null && gun.WeaponConfig != null)
        {
            if (gun.WeaponConfig.weaponType == 4)
            {
                type = SightType.Sniper;
            }
            else if (gun.WeaponConfig.weaponType == 99)
            {
                type = SightType.Grenade;
            }
        }
        SetSightType(type);
    }

    /// <summary>
    /// The sight targets the living foe nearest the hero's line of fire, within range: it becomes
    /// the blackboard's DangerousEnemy, the sight turns red, and a waiting guide "aim" step is
    /// answered.
    /// </summary>
    private void Update()
    {
        if (m_BlackBoard == null || m_BlackBoard.Owner == null || LevelSys.Instance == null)
        {
            return;
        }
        Agent aimed = FindAimedEnemy(m_BlackBoard.Owner);
        if (aimed != m_BlackBoard.DangerousEnemy)
        {
            m_BlackBoard.DangerousEnemy = aimed;
            SetColor(aimed != null ? Color.red : Color.white);
        }
        if (AimShotAction.aimeShotCall != null && aimed != null)
        {
            AimShotAction.aimeShotCall();
        }
    }

    private const float AimRange = 40f;
    private const float AimAngle = 8f;

    private static Agent FindAimedEnemy(Agent hero)
    {
        Agent best = null;
        float bestAngle = AimAngle;
        foreach (Agent npc in LevelSys.Instance.GetAllAliveNPC())
        {
            Vector3 to = npc.BoundCenter - hero.BoundCenter;
            if (hero.IsFriend(npc) || to.magnitude > AimRange)
            {
                continue;
            }
            float angle = Vector3.Angle(hero.Transform.forward, to);
            if (angle <= bestAngle)
            {
                best = npc;
                bestAngle = angle;
            }
        }
        return best;
    }

    private void Refresh()
    {
        GameObject current = GetSightObject(m_SightType);
        SetActive(normalSight, m_IsShow && normalSight == current);
        SetActive(bigGunSight, m_IsShow && bigGunSight == current);
        SetActive(smallGunSight, m_IsShow && smallGunSight == current);
    }

    private GameObject GetSightObject(SightType type)
    {
        switch (type)
        {
            case SightType.VehiclerBigGun:
                return bigGunSight;
            case SightType.VehiclerSmallGun:
                return smallGunSight;
            default:
                return normalSight;
        }
    }

    private static void SetActive(GameObject go, bool active)
    {
        if (go != null && go.activeSelf != active)
        {
            go.SetActive(active);
        }
    }
}
