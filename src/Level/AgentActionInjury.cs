/// <summary>
/// A hit on the agent: who hit it, with what, where and how hard.
/// </summary>
public class AgentActionInjury : AgentAction
{
    public Agent Attacker;
    public float Damage;
    public BodyPart BodyPart;
    public int WeaponID;

    public AgentActionInjury() : base(AgentActionFactory.Type.Injury)
    {
    }
}
