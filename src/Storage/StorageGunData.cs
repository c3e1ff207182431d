/// <summary>
/// One owned gun: its unique id, weapon id, level, quality, quality grade and whether it is equipped.
/// </summary>
public class StorageGunData
{
    public int UniqueID;
    public int WeaponID;
    public int Level;
    public int Quality;
    public int QualityGrade;
    public bool State;
}
