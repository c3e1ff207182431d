using ProtoBuf;

namespace tf
{
    /// <summary>
    /// Claims the season reward.
    /// </summary>
    [ProtoContract]
    public class CSGetScoreRewardReq
    {
    }
}
