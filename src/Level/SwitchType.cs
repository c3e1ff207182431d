/// <summary>
/// On/off value of config switches (GameplayDrop.exist).
/// </summary>
public enum SwitchType
{
    Close = 0,
    Open = 1,
}
