using ProtoBuf;

namespace tf
{
    /// <summary>
    /// Whether the season reward was claimed.
    /// </summary>
    [ProtoContract]
    public class CSQueryRewardStateRes
    {
        [ProtoMember(1)]
        public int RetCode;

        [ProtoMember(2)]
        public bool is_receive;
    }
}
