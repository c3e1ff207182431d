using ProtoBuf;

namespace tf
{
    /// <summary>
    /// Asks for the reward of an event.
    /// </summary>
    [ProtoContract]
    public class CSGetActiveRewardReq
    {
        [ProtoMember(1)]
        public int active_type;

        [ProtoMember(2)]
        public int active_id;
    }
}
