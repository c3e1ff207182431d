/*
 * Protobuf-net reply body with RetCode at tag 1 and the melee daily boxes at tag 2.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace tf
{
    /// <summary>
    /// The melee daily boxes.
    /// </summary>
    [ProtoContract]
    public class CSQueryScuffleBoxRes
    {
        [ProtoMember(1)]
        public int RetCode;

        [ProtoMember(2)]
        public List<BoxInfo> box_info_list = new List<BoxInfo>();
    }
}
