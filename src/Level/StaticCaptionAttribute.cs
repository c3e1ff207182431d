using System;

/// <summary>
/// Display caption of an enum field in the level editor.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class, AllowMultiple = false)]
public class StaticCaptionAttribute : Attribute
{
    public string Caption;

    public StaticCaptionAttribute(string caption)
    {
        Caption = caption;
    }
}
