/// <summary>
/// Kind of agent. Human (0) is an ordinary fighter.
/// </summary>
public enum EAgentType
{
    Human = 0,
    Tank,
    Objects,
    Laser,
}
