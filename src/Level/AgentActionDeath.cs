/// <summary>
/// The agent's death: who killed it, with what, where it was hit, and how long the body stays.
/// </summary>
public class AgentActionDeath : AgentAction
{
    public Agent Attacker;
    public BodyPart BodyPart;
    public int WeaponID;
    public float DisappearTime;

    public AgentActionDeath() : base(AgentActionFactory.Type.Death)
    {
    }
}
