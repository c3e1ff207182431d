/// <summary>
/// Behaviour of a melee/escape bot, set up from its match AI id (PVP matching data).
/// </summary>
public class ComponentRobotMelee : ComponentEnemy
{
    public int AiID;

    public void GenAIData(int aiId)
    {
        AiID = aiId;
    }
}
