/// <summary>
/// What the weapon storage selects on opening (StorageMgr.SelectType).
/// </summary>
public enum SelectType
{
    Gun = 0,
}
