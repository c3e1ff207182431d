/*
 * Protobuf-net reply body with RetCode at tag 1 and the honour shop packages at tag 2.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace tf
{
    /// <summary>
    /// The honour shop's packages.
    /// </summary>
    [ProtoContract]
    public class CSQueryShopRes
    {
        [ProtoMember(1)]
        public int RetCode;

        [ProtoMember(2)]
        public List<PackgeInfo> packge_list = new List<PackgeInfo>();
    }
}
