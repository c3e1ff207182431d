/// <summary>
/// Creates agent actions by kind.
/// </summary>
public static class AgentActionFactory
{
    /// <summary>
    /// Each action carries its kind here, and the agent's update switches on it to choose how to
    /// handle the action.
    /// </summary>
    public enum Type
    {
        WeaponChange = 0,
        Injury,
        Death,
    }

    public static AgentAction Create(Type type)
    {
        switch (type)
        {
            case Type.WeaponChange:
                return new AgentActionWeaponChange();
            case Type.Injury:
                return new AgentActionInjury();
            case Type.Death:
                return new AgentActionDeath();
        }
        // A value outside the three kinds gives null, which the blackboard's ActionAdd skips
        // instead of queueing.
        return null;
    }
}
