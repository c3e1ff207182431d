/// <summary>
/// An action queued on an agent's blackboard and carried out by the agent on its next update.
/// </summary>
public class AgentAction
{
    public AgentActionFactory.Type Type;

    public AgentAction(AgentActionFactory.Type type)
    {
        Type = type;
    }
}
