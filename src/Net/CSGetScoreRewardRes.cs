using System.Collections.Generic;
using ProtoBuf;

namespace tf
{
    /// <summary>
    /// The goods of the season reward.
    /// </summary>
    [ProtoContract]
    public class CSGetScoreRewardRes
    {
        [ProtoMember(1)]
        public int RetCode;

        [ProtoMember(2)]
        public List<GoodsInfo> goods_info_list = new List<GoodsInfo>();
    }
}
