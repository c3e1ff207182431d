using System.Collections.Generic;
using ProtoBuf;

namespace tf
{
    /// <summary>
    /// A lottery event: its window, its rule and its jackpot list.
    /// </summary>
    [ProtoContract]
    public class DrawInfo
    {
        [ProtoMember(1)]
        public uint start_time_stamp;

        [ProtoMember(2)]
        public uint end_time_stamp;

        [ProtoMember(3)]
        public string rule = "";

        [ProtoMember(4)]
        public List<JackpotGoodsInfo> jockpots_list = new List<JackpotGoodsInfo>();
    }
}
