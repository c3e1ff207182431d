using System.Collections.Generic;
using ProtoBuf;

namespace tf
{
    /// <summary>
    /// The requested player data, one entry per requested kind.
    /// </summary>
    [ProtoContract]
    public class CSGetPlayerDataRes
    {
        /// <summary>
        /// One kind of player data.
        /// </summary>
        [ProtoContract]
        public class PlayerData
        {
            [ProtoMember(1)]
            public int DataNum;
        }

        [ProtoMember(1)]
        public int RetCode;

        [ProtoMember(2)]
        public List<PlayerData> data_list = new List<PlayerData>();
    }
}
