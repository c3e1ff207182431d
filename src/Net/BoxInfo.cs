using System.Collections.Generic;
using ProtoBuf;

namespace tf
{
    /// <summary>
    /// One melee daily box: state (1 = claimed), kills needed, order and goods.
    /// </summary>
    [ProtoContract]
    public class BoxInfo
    {
        [ProtoMember(1)]
        public int state;

        [ProtoMember(2)]
        public int kill_num;

        [ProtoMember(3)]
        public int box_order;

        [ProtoMember(4)]
        public List<GoodsInfo> goods_info_list = new List<GoodsInfo>();
    }
}
