/// <summary>
/// The app's build settings: the store channel it was built for.
/// </summary>
public class AppSetting
{
    public enum AppChannel
    {
        Android = 0,
        Steam = 1,
    }

    public static AppChannel Channel = AppChannel.Android;
}
