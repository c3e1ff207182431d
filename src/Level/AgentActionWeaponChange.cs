/// <summary>
/// Switch the agent to weaponID.
/// </summary>
public class AgentActionWeaponChange : AgentAction
{
    public int weaponID;

    public AgentActionWeaponChange() : base(AgentActionFactory.Type.WeaponChange)
    {
    }
}
