using ProtoBuf;

namespace tf
{
    /// <summary>
    /// The gun king record: wins and matches played.
    /// </summary>
    [ProtoContract]
    public class CSGetDoubletapRecordRes
    {
        [ProtoMember(1)]
        public int RetCode;

        [ProtoMember(2)]
        public int win_num;

        [ProtoMember(3)]
        public int total_num;
    }
}
