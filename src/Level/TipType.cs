/// <summary>
/// Kinds of tip TipMgr shows (passed as int).
/// </summary>
public enum TipType
{
    TipType_Normal = 0,
    TipType_Leave = 1,
}
