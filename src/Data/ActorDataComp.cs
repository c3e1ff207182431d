/// <summary>
/// Base of the data the bag and the level hand around for one actor piece: a gun (GunData), a
/// hero (PlayerDataComp) or an item (ItemData).
/// </summary>
public class ActorDataComp
{
}
