using System.Collections.Generic;
using ProtoBuf;

namespace tf
{
    /// <summary>
    /// A ranking: the player's own entry and the requested entries.
    /// </summary>
    [ProtoContract]
    public class CSQueryRankRes
    {
        [ProtoMember(1)]
        public int RetCode;

        [ProtoMember(2)]
        public int rank_type;

        [ProtoMember(3)]
        public RankInfo my_rank;

        [ProtoMember(4)]
        public List<RankInfo> query_rank_list = new List<RankInfo>();
    }
}
