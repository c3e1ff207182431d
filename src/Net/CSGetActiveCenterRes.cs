using System.Collections.Generic;
using ProtoBuf;

namespace tf
{
    /// <summary>
    /// The list of events.
    /// </summary>
    [ProtoContract]
    public class CSGetActiveCenterRes
    {
        /// <summary>
        /// One event of the list: type, window, tab data and the collect elements it uses.
        /// </summary>
        [ProtoContract]
        public class ActiveInfo
        {
            [ProtoMember(1)]
            public int id;

            [ProtoMember(2)]
            public int type;

            [ProtoMember(3)]
            public int sub_type;

            [ProtoMember(4)]
            public int pos;

            [ProtoMember(5)]
            public int label_type;

            [ProtoMember(6)]
            public string name = "";

            [ProtoMember(7)]
            public string rule = "";

            [ProtoMember(8)]
            public uint start_timestamp;

            [ProtoMember(9)]
            public uint end_timestamp;

            [ProtoMember(10)]
            public List<CollectElementInfo> element_info = new List<CollectElementInfo>();
        }

        /// <summary>
        /// One item an event collects.
        /// </summary>
        [ProtoContract]
        public class CollectElementInfo
        {
            [ProtoMember(1)]
            public int id;

            [ProtoMember(2)]
            public int type;
        }

        [ProtoMember(1)]
        public int RetCode;

        [ProtoMember(2)]
        public List<ActiveInfo> active_info_list = new List<ActiveInfo>();
    }
}
