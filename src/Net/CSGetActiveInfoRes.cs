using ProtoBuf;

namespace tf
{
    /// <summary>
    /// The details of one event; the part that matches its type is filled in.
    /// </summary>
    [ProtoContract]
    public class CSGetActiveInfoRes
    {
        [ProtoMember(1)]
        public int RetCode;

        [ProtoMember(2)]
        public int active_type;

        [ProtoMember(3)]
        public int state;

        [ProtoMember(4)]
        public PvpRankActiveInfo pvp_rank_info;

        [ProtoMember(5)]
        public TimedChallengeInfo timed_challenge_info;

        [ProtoMember(6)]
        public ColleActiveInfo colle_active_info;

        [ProtoMember(7)]
        public CheckinInfo checkin_info;

        [ProtoMember(8)]
        public DrawInfo draw_info;
    }
}
