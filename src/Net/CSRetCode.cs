namespace tf
{
    /// <summary>
    /// Reply codes (RetCode); 0 is success, any other value is an error for TipMgr.
    /// </summary>
    public enum CSRetCode
    {
        E_SUCCESS = 0,
    }
}
