using System.Collections.Generic;

/// <summary>
/// A named game setting ("EnableMusic", "EnableAutoFire"): the first GetSafeCvar of a name makes
/// it with the given default; later calls return the same setting with the value last set.
/// </summary>
public class CVar
{
    private static readonly Dictionary<string, CVar> cvars = new Dictionary<string, CVar>();

    public string Name { get; private set; }

    public bool Boolean { get; set; }

    private CVar(string name, bool value)
    {
        Name = name;
        Boolean = value;
    }

    public static CVar GetSafeCvar(string name)
    {
        return GetSafeCvar(name, false);
    }

    public static CVar GetSafeCvar(string name, bool defaultValue)
    {
        CVar cvar;
        if (!cvars.TryGetValue(name, out cvar))
        {
            cvar = new CVar(name, defaultValue);
            cvars[name] = cvar;
        }
        return cvar;
    }
}
