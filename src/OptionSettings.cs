/*
 * Global input settings: Y-axis inversion and sensitivity multiplier.
 */
using UnityEngine;

public static  class OptionSettings
{
    public static bool invertYAxis;
    public static float sensitivity = 1f;
}
