using System.Collections.Generic;
using ProtoBuf;

namespace tf
{
    /// <summary>
    /// The goods of one check-in day.
    /// </summary>
    [ProtoContract]
    public class CheckinGoodsInfo
    {
        [ProtoMember(1)]
        public int days;

        [ProtoMember(2)]
        public List<GoodsInfo> goods_info_list = new List<GoodsInfo>();
    }
}
