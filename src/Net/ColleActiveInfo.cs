using System.Collections.Generic;
using ProtoBuf;

namespace tf
{
    /// <summary>
    /// A collect event and its exchanges.
    /// </summary>
    [ProtoContract]
    public class ColleActiveInfo
    {
        [ProtoMember(1)]
        public int active_id;

        [ProtoMember(2)]
        public List<ExchangeInfo> exchange_info = new List<ExchangeInfo>();
    }
}
