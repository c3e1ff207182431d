/// <summary>
/// Robot-mode panel of the PVP lobby; it only shows its prefab.
/// </summary>
public class UIRobotInfo : UIBase
{
    void Awake()
    {
        base.Awake();
    }
}
