using System;

/// <summary>
/// Game-master switches for testing: debug-only code runs when DebugMode is on; UnlockAllMode
/// opens every mode without its unlock level. Both are off unless set.
/// </summary>
public class GM
{
    private static GM instance;

    public static GM Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GM();
            }
            return instance;
        }
    }

    public static bool DebugMode;

    public bool UnlockAllMode;

    public static void UseDebug(Action action)
    {
        if (DebugMode)
        {
            action();
        }
    }

    public bool IsUnlockAllMode()
    {
        return UnlockAllMode;
    }
}
