namespace tf
{
    /// <summary>
    /// Event states, as sent in CSGetActiveInfoRes.state; 2 is an event that has ended.
    /// </summary>
    public enum EnmActiveState
    {
        EnmActiveState_OverActive = 2,
    }
}
