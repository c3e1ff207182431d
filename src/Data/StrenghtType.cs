/// <summary>
/// How a gun was strengthened or advanced, for the statistics.
/// </summary>
public enum StrenghtType
{
    Normal,
    OneKeyRmb,
    Diamond,
}
