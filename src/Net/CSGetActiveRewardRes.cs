using System.Collections.Generic;
using ProtoBuf;

namespace tf
{
    /// <summary>
    /// The reward of an event, its dates and the player's place.
    /// </summary>
    [ProtoContract]
    public class CSGetActiveRewardRes
    {
        [ProtoMember(1)]
        public int RetCode;

        [ProtoMember(2)]
        public List<GoodsInfo> reward_list = new List<GoodsInfo>();

        [ProtoMember(3)]
        public string start_date = "";

        [ProtoMember(4)]
        public string end_date = "";

        [ProtoMember(5)]
        public int rank_num;
    }
}
