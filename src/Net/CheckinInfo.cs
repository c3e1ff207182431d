using System.Collections.Generic;
using ProtoBuf;

namespace tf
{
    /// <summary>
    /// A check-in event: its window, its rule and the goods of each day.
    /// </summary>
    [ProtoContract]
    public class CheckinInfo
    {
        [ProtoMember(1)]
        public int active_id;

        [ProtoMember(2)]
        public uint start_time_stamp;

        [ProtoMember(3)]
        public uint end_time_stamp;

        [ProtoMember(4)]
        public string rule = "";

        [ProtoMember(5)]
        public List<CheckinGoodsInfo> checkin_goods_info_list = new List<CheckinGoodsInfo>();
    }
}
