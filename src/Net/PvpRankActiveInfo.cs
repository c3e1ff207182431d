using ProtoBuf;

namespace tf
{
    /// <summary>
    /// The ranked season: its reward record id, its state and its end.
    /// </summary>
    [ProtoContract]
    public class PvpRankActiveInfo
    {
        [ProtoMember(1)]
        public int rank_id;

        [ProtoMember(2)]
        public int state;

        [ProtoMember(3)]
        public uint end_time_stamp;
    }
}
