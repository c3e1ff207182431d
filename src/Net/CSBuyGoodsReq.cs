using ProtoBuf;

namespace tf
{
    /// <summary>
    /// Buys one honour shop package.
    /// </summary>
    [ProtoContract]
    public class CSBuyGoodsReq
    {
        [ProtoMember(1)]
        public int packge_id;
    }
}
