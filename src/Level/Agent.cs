using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fighter in a level (the hero, an enemy, an object). It keeps team, health, weapons and
/// position, carries out the actions queued on its blackboard, and dies through its own
/// AgentActionDeath when its health reaches zero: the hero broadcasts MSG_PLAYER_DEATH, every
/// other agent MSG_ENEMY_DEATH (both &lt;Agent, AgentActionDeath&gt;); the body stays in the scene, its collider off.
/// It turns to its Desires.Rotation, walks its Desires.Walk at WalkSpeed, and the gun in hand fires
/// while the trigger is on (the hero's also while auto-fire is on with a foe in the sight; the AI
/// fires single shots): a round a 1/fireRate s
/// at the blackboard's DangerousEnemy, through Injure; an empty magazine reloads in the gun's reload
/// time.
/// </summary>
public class Agent : MonoBehaviour
{
    public TeamType Team = TeamType.Bad;
    public EAgentType AgentType;
    public bool IsOwner;
    public ComponentSensors SensorsComponent;
    public SkinnedMeshRenderer[] BodySkinnerMeshs = new SkinnedMeshRenderer[0];

    /// <summary>
    /// Units a second an agent walks.
    /// </summary>
    public const float WalkSpeed = 5f;

    private AgentBlackBoard m_blackBoard;
    private WeaponComponent m_weaponComponent;
    private bool m_isDead;
    private Quaternion m_appliedRotation = Quaternion.identity;
    private bool m_reloading;
    private bool m_autoFiring;
    private float m_nextShotTime;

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
        SetBodyContacts(true);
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
        if (m_isDead)
        {
            return;
        }
        // Only a changed desire turns the agent, so a rotation set on its transform stays until then.
        if (!m_blackBoard.Desires.Rotation.Equals(m_appliedRotation))
        {
            m_appliedRotation = m_blackBoard.Desires.Rotation;
            transform.rotation = m_appliedRotation;
        }
        if (m_blackBoard.Desires.Walk != 0f)
        {
            float step = Mathf.Clamp(m_blackBoard.Desires.Walk, -WalkSpeed * Time.deltaTime, WalkSpeed * Time.deltaTime);
            m_blackBoard.Desires.Walk -= step;
            transform.position += transform.forward * step;
        }
        UpdateWeapon();
    }

    /// <summary>
    /// Starts reloading the gun in hand; the magazine is full again at BlackBoard.ReloadEndTime.
    /// </summary>
    public void Reload()
    {
        Weapon weapon = WeaponComponent.GetCurrentWeapon();
        if (m_reloading || weapon == null || weapon.GunData == null || weapon.WeaponAmmo >= weapon.MaxAmmoInWeapon)
        {
            return;
        }
        m_reloading = true;
        BlackBoard.ReloadEndTime = Time.timeSinceLevelLoad + weapon.GunData.curAttr.reloadSpeed;
    }

    private void UpdateWeapon()
    {
        Weapon weapon = WeaponComponent.GetCurrentWeapon();
        if (weapon == null || weapon.GunData == null || weapon.GunData.curAttr == null)
        {
            return;
        }
        float now = Time.timeSinceLevelLoad;
        if (m_reloading)
        {
            if (now < m_blackBoard.ReloadEndTime)
            {
                return;
            }
            m_reloading = false;
            weapon.WeaponAmmo = weapon.MaxAmmoInWeapon;
            BroadcastWeaponData();
        }
        // Auto-fire holds the trigger while a foe is in the sight, as the fire stick does, so the battle screen
        // sees the gun in use and keeps its idle auto-reload for the pauses.
        bool autoFire = IsOwner && m_blackBoard.DangerousEnemy != null && m_blackBoard.DangerousEnemy.IsAlive && CVar.GetSafeCvar("EnableAutoFire").Boolean;
        if (autoFire != m_autoFiring)
        {
            m_autoFiring = autoFire;
            m_blackBoard.Desires.WeaponTriggerOn = autoFire;
        }
        if (m_blackBoard.Desires.WeaponTriggerOn && now >= m_nextShotTime)
        {
            FireOnce();
        }
    }

    /// <summary>
    /// One shot of the gun in hand, unless it is reloading; an empty magazine starts the reload.
    /// </summary>
    public void FireOnce()
    {
        Weapon weapon = WeaponComponent.GetCurrentWeapon();
        if (m_isDead || m_reloading || weapon == null || weapon.GunData == null || weapon.GunData.curAttr == null)
        {
            return;
        }
        if (weapon.WeaponAmmo <= 0)
        {
            Reload();
            return;
        }
        Shoot(weapon, Time.timeSinceLevelLoad);
    }

    /// <summary>
    /// One round at the aimed foe: the gun's attack (an enemy's own attack, or the weapon's set
    /// damage, where given); a crit, at the gun's crit chance, is a head shot of double damage.
    /// </summary>
    private void Shoot(Weapon weapon, float now)
    {
        float interval = 1f / weapon.GunData.curAttr.fireRate;
        m_nextShotTime = (now - m_nextShotTime < interval ? m_nextShotTime : now) + interval;
        weapon.WeaponAmmo--;
        Agent target = m_blackBoard.DangerousEnemy;
        if (target != null && target.IsAlive && !IsFriend(target))
        {
            EnemyAttr attr = m_blackBoard.ModelData != null ? m_blackBoard.ModelData.EAttr : null;
            float damage = weapon.Damage > 0 ? weapon.Damage : attr != null && attr.attack > 0 ? attr.attack : weapon.GunData.curAttr.firePower;
            bool crit = Random.value < weapon.GunData.curAttr.crit;
            target.Injure(this, crit ? damage * 2 : damage, crit ? BodyPart.Head : BodyPart.Body, weapon.WeaponID);
        }
        if (weapon.WeaponAmmo <= 0)
        {
            Reload();
        }
        BroadcastWeaponData();
    }

    private void BroadcastWeaponData()
    {
        if (IsOwner)
        {
            Messenger.Broadcast("MSG_WEAPON_DATA_UPDATE");
        }
    }

    private void HandleAction(AgentAction action)
    {
        switch (action.Type)
        {
            case AgentActionFactory.Type.WeaponChange:
                WeaponComponent.SwitchWeapons(((AgentActionWeaponChange)action).weaponID);
                BroadcastWeaponData();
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

    private void SetBodyContacts(bool on)
    {
        Collider body = GetComponent<Collider>();
        if (body != null)
        {
            body.enabled = on;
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
        m_blackBoard.Desires.Walk = 0f;
        // The body takes no more contacts: the drop it leaves appears on it.
        SetBodyContacts(false);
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
