/// <summary>
/// Kind of battlefield drop (GameplayDrop.type1).
/// </summary>
public enum EChildDropType
{
    DropWeapon = 1,
    DropAidItem = 2,
}
