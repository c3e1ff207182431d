using System.Collections.Generic;
using ProtoBuf;

namespace tf
{
    /// <summary>
    /// Asks for the listed kinds of player data.
    /// </summary>
    [ProtoContract]
    public class CSGetPlayerDataReq
    {
        public enum DataType
        {
            EnmHonor = 1,
        }

        [ProtoMember(1)]
        public List<DataType> data_type = new List<DataType>();
    }
}
