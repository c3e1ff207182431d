using ProtoBuf;

namespace tf
{
    /// <summary>
    /// Claims one melee daily box.
    /// </summary>
    [ProtoContract]
    public class CSScuffleDailyRewardReq
    {
        [ProtoMember(1)]
        public int box_order;
    }
}
