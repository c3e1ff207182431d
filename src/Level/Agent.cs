using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fighter in a level (the hero, an enemy, an object). It keeps team, health, weapons and
/// position, carries out the actions queued on its blackboard, and dies through its own
/// AgentActionDeath when its health reaches zero: the hero broadcasts MSG_PLAYER_DEATH, every
/// other agent MSG_ENEMY_DEATH (both &lt;Agent, AgentActionDeath&gt;); the body stays in the scene.
/// </summary>
public class Agent : MonoBehaviour
{
    public TeamType Team = TeamType.Bad;
    public EAgentType AgentType;
    public bool IsOwner;
    public ComponentSensors SensorsComponent;
    public SkinnedMeshRenderer[] BodySkinnerMeshs = new SkinnedMeshRenderer[0];

    private AgentBlackBoard m_blackBoard;
    private WeaponComponent m_weaponComponent;
    private bool m_isDead;

    public AgentBlackBoard BlackBoard
    {
        get
        {
            if (m_blackBoard == null)
            {
                m_blackBoard = new AgentBlackBoard(this);
            }
            return m_blackBoard;
        }
    }

    public WeaponComponent WeaponComponent
    {
        get
        {
            if (m_weaponComponent == null)
            {
                Transform handTrans = transform.Find("hand");
                if (handTrans == null)
                {
                    GameObject handObj = new GameObject("hand");
                    handObj.transform.SetParent(transform);
                    handTrans = handObj.transform;
                }
                m_weaponComponent = new WeaponComponent(handTrans.gameObject);
            }
            return m_weaponComponent;
        }
    }

    public Transform Transform
    {
        get { return transform; }
    }

    public GameObject GameObject
    {
        get { return gameObject; }
    }

    public Vector3 Position
    {
        get { return transform.position; }
    }

    public Vector3 BoundCenter
    {
        get { return transform.position + Vector3.up; }
    }

    public Bounds Bounds
    {
        get { return new Bounds(BoundCenter, new Vector3(1, 2, 1)); }
    }

    public bool IsAlive
    {
        get { return !m_isDead; }
    }

    /// <summary>
    /// Sets up role data, health and the default weapons (the first one in hand).
    /// </summary>
    public void Initialize(RoleAttr role, float maxHealth, TeamType team, bool isOwner)
    {
        AgentBlackBoard board = BlackBoard;
        board.ModelData = role;
        board.BaseSetup.MaxHealth = maxHealth;
        board.Health = maxHealth;
        Team = team;
        IsOwner = isOwner;
        m_isDead = false;
        if (role != null && role.defaultWeapons != null)
        {
            for (int i = 0; i < role.defaultWeapons.Count; i++)
            {
                GunData gun = role.defaultWeapons[i];
                if (gun != null && !WeaponComponent.Weapons.ContainsKey((int)gun.WeaponID))
                {
                    WeaponComponent.AddWeapon(gun);
                }
            }
            if (role.defaultWeapons.Count > 0 && role.defaultWeapons[0] != null)
            {
                board.GunData = role.defaultWeapons[0];
                WeaponComponent.SwitchWeapons((int)role.defaultWeapons[0].WeaponID);
            }
        }
    }

    public void UnInitialize()
    {
        m_blackBoard = null;
        m_weaponComponent = null;
        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }

    public bool IsFriend(Agent other)
    {
        if (other == null)
        {
            return false;
        }
        if (other == this)
        {
            return true;
        }
        return Team != TeamType.None && Team == other.Team;
    }

    /// <summary>
    /// Queues a hit; the agent takes it on its next update.
    /// </summary>
    public void Injure(Agent attacker, float damage, BodyPart bodyPart, int weaponID)
    {
        AgentActionInjury action = AgentActionFactory.Create(AgentActionFactory.Type.Injury) as AgentActionInjury;
        action.Attacker = attacker;
        action.Damage = damage;
        action.BodyPart = bodyPart;
        action.WeaponID = weaponID;
        BlackBoard.ActionAdd(action);
    }

    public void Realive()
    {
        AgentBlackBoard board = BlackBoard;
        board.bRealiving = true;
        board.Health = board.BaseSetup.MaxHealth;
        board.Actions.Clear();
        m_isDead = false;
        board.bRealiving = false;
        if (IsOwner)
        {
            Messenger.Broadcast<Agent>("MSG_PLAYER_REALIVE", this);
        }
    }

    private void Update()
    {
        if (m_blackBoard == null)
        {
            return;
        }
        while (m_blackBoard.Actions.Count > 0)
        {
            AgentAction action = m_blackBoard.Actions[0];
            m_blackBoard.Actions.RemoveAt(0);
            HandleAction(action);
        }
        if (!m_isDead && m_blackBoard.Health <= 0)
        {
            Die(null, default(BodyPart), 0);
        }
    }

    private void HandleAction(AgentAction action)
    {
        switch (action.Type)
        {
            case AgentActionFactory.Type.WeaponChange:
                WeaponComponent.SwitchWeapons(((AgentActionWeaponChange)action).weaponID);
                break;
            case AgentActionFactory.Type.Injury:
                {
                    if (m_isDead)
                    {
                        break;
                    }
                    AgentActionInjury injury = (AgentActionInjury)action;
                    m_blackBoard.Health -= injury.Damage;
                    if (m_blackBoard.Health < 0)
                    {
                        m_blackBoard.Health = 0;
                    }
                    if (IsOwner)
                    {
                        Messenger.Broadcast<Agent, AgentActionInjury>("MSG_PLAYER_DAMAGE", this, injury);
                    }
                    if (m_blackBoard.Health <= 0)
                    {
                        Die(injury.Attacker, injury.BodyPart, injury.WeaponID);
                    }
                    break;
                }
            case AgentActionFactory.Type.Death:
                if (!m_isDead)
                {
                    AgentActionDeath death = (AgentActionDeath)action;
                    Die(death.Attacker, death.BodyPart, death.WeaponID);
                }
                break;
        }
    }

    private void Die(Agent attacker, BodyPart bodyPart, int weaponID)
    {
        AgentActionDeath death = AgentActionFactory.Create(AgentActionFactory.Type.Death) as AgentActionDeath;
        death.Attacker = attacker;
        death.BodyPart = bodyPart;
        death.WeaponID = weaponID;
        death.DisappearTime = m_blackBoard.BaseSetup.disappearTime;
        m_isDead = true;
        m_blackBoard.Health = 0;
        if (IsOwner)
        {
            Messenger.Broadcast<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", this, death);
        }
        else
        {
            Messenger.Broadcast<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", this, death);
        }
    }
}
