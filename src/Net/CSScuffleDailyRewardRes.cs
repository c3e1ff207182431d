using System.Collections.Generic;
using ProtoBuf;

namespace tf
{
    /// <summary>
    /// The goods of the claimed melee box.
    /// </summary>
    [ProtoContract]
    public class CSScuffleDailyRewardRes
    {
        [ProtoMember(1)]
        public int RetCode;

        [ProtoMember(2)]
        public List<GoodsInfo> goods_info_list = new List<GoodsInfo>();
    }
}
