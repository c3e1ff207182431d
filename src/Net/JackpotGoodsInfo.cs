using ProtoBuf;

namespace tf
{
    /// <summary>
    /// One prize of a lottery.
    /// </summary>
    [ProtoContract]
    public class JackpotGoodsInfo
    {
        [ProtoMember(1)]
        public int goods_id;

        [ProtoMember(2)]
        public int goods_type;

        [ProtoMember(3)]
        public int goods_num;
    }
}
