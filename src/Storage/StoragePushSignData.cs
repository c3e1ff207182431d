/// <summary>
/// Sign-in popup state of one day: 1 pops the sign-in window, 0 not.
/// </summary>
public class StoragePushSignData
{
    public long Key;
    public int State;
}
