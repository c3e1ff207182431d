using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State of one agent: its role data, health, gun, desires and the queue of actions it will
/// carry out.
/// </summary>
public class AgentBlackBoard
{
    public class AgentBaseSetup
    {
        public float MaxHealth = 100f;
        public float disappearTime = 3f;
    }

    public class AgentDesires
    {
        public Quaternion Rotation = Quaternion.identity;
        public bool WeaponTriggerOn;
        public float Walk;  // units still to walk along the facing, back if negative
    }

    public Agent Owner;
    public RoleAttr ModelData;
    public float Health;
    public AgentBaseSetup BaseSetup = new AgentBaseSetup();
    public AgentDesires Desires = new AgentDesires();
    public GunData GunData;
    public GunData TempGunData;
    public bool bRealiving;
    public Agent DangerousEnemy;
    public float ReloadEndTime;
    public List<int> StayPoints = new List<int>();
    public List<Vector3> PatrolPoint = new List<Vector3>();
    public List<AgentAction> Actions = new List<AgentAction>();

    public AgentBlackBoard(Agent owner)
    {
        Owner = owner;
    }

    public void ActionAdd(AgentAction action)
    {
        if (action != null)
        {
            Actions.Add(action);
        }
    }
}
