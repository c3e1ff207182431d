using ProtoBuf;

namespace tf
{
    /// <summary>
    /// Goods: id, type (a GoodsFactory.Types value) and count.
    /// </summary>
    [ProtoContract]
    public class GoodsInfo
    {
        [ProtoMember(1)]
        public int goods_id;

        [ProtoMember(2)]
        public int goods_type;

        [ProtoMember(3)]
        public int goods_num;
    }
}
