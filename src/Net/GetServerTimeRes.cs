using ProtoBuf;

namespace tf
{
    /// <summary>
    /// The server's current time, in Unix seconds.
    /// </summary>
    [ProtoContract]
    public class GetServerTimeRes
    {
        [ProtoMember(1)]
        public int RetCode;

        [ProtoMember(2)]
        public uint cur_timestamp_ins;
    }
}
