/// <summary>
/// How a chapter (level) run stands, for the statistics.
/// </summary>
public enum ChapterState
{
    Enter,
    ExiteFinish,
    HeroDeath,
    Timeout,
}
