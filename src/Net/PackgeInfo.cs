using ProtoBuf;

namespace tf
{
    /// <summary>
    /// One honour shop package: id, price and count.
    /// </summary>
    [ProtoContract]
    public class PackgeInfo
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public int price;

        [ProtoMember(3)]
        public int goods_num;
    }
}
