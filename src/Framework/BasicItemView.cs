/// <summary>
/// A row made by BasicItemViewMag; its owner sets upData to redraw it.
/// </summary>
public class BasicItemView : LoopBaseItem
{
}
