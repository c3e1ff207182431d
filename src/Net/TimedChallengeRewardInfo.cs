using ProtoBuf;

namespace tf
{
    /// <summary>
    /// One reward row of a timed challenge: the target number and the goods it gives.
    /// </summary>
    [ProtoContract]
    public class TimedChallengeRewardInfo
    {
        [ProtoMember(1)]
        public int challenge_id;

        [ProtoMember(2)]
        public int challenge_type;

        [ProtoMember(3)]
        public int number;

        [ProtoMember(4)]
        public int reward_type;

        [ProtoMember(5)]
        public int goods_id;

        [ProtoMember(6)]
        public int goods_type;

        [ProtoMember(7)]
        public int goods_num;
    }
}
