/// <summary>
/// Full-screen effects of the battle screen; each has a child of the same name under the
/// UIFullScreenEfx object.
/// </summary>
public enum UIEfxType
{
    Hurt,
    Cure,
    Flash,
}
