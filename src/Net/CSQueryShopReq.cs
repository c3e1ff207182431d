using ProtoBuf;

namespace tf
{
    /// <summary>
    /// Asks for the honour shop.
    /// </summary>
    [ProtoContract]
    public class CSQueryShopReq
    {
        [ProtoMember(1)]
        public int packge_id;
    }
}
