/// <summary>
/// One event view of the event centre. UIActiveMgr creates one per event type and drives it
/// through these calls.
/// </summary>
public interface IActiveMode
{
    void Show(tf.CSGetActiveInfoRes activeData);
    void Hide();
    void Close();
    void RefreshUI(tf.CSGetActiveInfoRes activeData);
}
