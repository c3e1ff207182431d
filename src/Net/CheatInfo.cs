using ProtoBuf;

namespace tf
{
    /// <summary>
    /// The player's diamonds and gold, held and spent.
    /// </summary>
    [ProtoContract]
    public class CheatInfo
    {
        [ProtoMember(1)]
        public uint diamonds;

        [ProtoMember(2)]
        public uint gold;

        [ProtoMember(3)]
        public uint consume_diamond;

        [ProtoMember(4)]
        public uint consume_gold;
    }
}
