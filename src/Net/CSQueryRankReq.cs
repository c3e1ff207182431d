using ProtoBuf;

namespace tf
{
    /// <summary>
    /// Asks for entries start..end of a ranking (rank_id picks the event's ranking where one exists).
    /// </summary>
    [ProtoContract]
    public class CSQueryRankReq
    {
        [ProtoMember(1)]
        public int rank_type;

        [ProtoMember(2)]
        public int rank_id;

        [ProtoMember(3)]
        public int start;

        [ProtoMember(4)]
        public int end;
    }
}
