/// <summary>
/// One entrant of a weapon-master match as the matching screen shows it: a name, a factor on the
/// player's level and an enemy model id.
/// </summary>
public class MasterActor
{
    public string name = string.Empty;
    public float levelFactor = 1f;
    public int modelID;
}
