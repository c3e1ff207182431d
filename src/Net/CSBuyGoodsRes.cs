using System.Collections.Generic;
using ProtoBuf;

namespace tf
{
    /// <summary>
    /// The goods bought and the honour left.
    /// </summary>
    [ProtoContract]
    public class CSBuyGoodsRes
    {
        [ProtoMember(1)]
        public int RetCode;

        [ProtoMember(2)]
        public List<GoodsInfo> goods_info_list = new List<GoodsInfo>();

        [ProtoMember(3)]
        public int remaining_honor_num;
    }
}
