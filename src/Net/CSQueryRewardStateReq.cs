using ProtoBuf;

namespace tf
{
    /// <summary>
    /// Asks whether the season reward was claimed.
    /// </summary>
    [ProtoContract]
    public class CSQueryRewardStateReq
    {
    }
}
