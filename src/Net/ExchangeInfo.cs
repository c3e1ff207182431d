using System.Collections.Generic;
using ProtoBuf;

namespace tf
{
    /// <summary>
    /// One exchange of a collect event and the goods it costs.
    /// </summary>
    [ProtoContract]
    public class ExchangeInfo
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public List<GoodsInfo> cost_element_list = new List<GoodsInfo>();
    }
}
