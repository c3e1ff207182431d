using System.Collections.Generic;
using ProtoBuf;

namespace tf
{
    /// <summary>
    /// The player's own entry in each requested ranking.
    /// </summary>
    [ProtoContract]
    public class CSQueryMyRankRes
    {
        /// <summary>
        /// The player's entry in one ranking.
        /// </summary>
        [ProtoContract]
        public class MyRankInfo
        {
            [ProtoMember(1)]
            public int rank_type;

            [ProtoMember(2)]
            public RankInfo rank_info;
        }

        [ProtoMember(1)]
        public int RetCode;

        [ProtoMember(2)]
        public List<MyRankInfo> my_rank_info = new List<MyRankInfo>();
    }
}
