/// <summary>
/// The hall's notice, kept by HallSys.
/// </summary>
public class NoticeInfo
{
}
