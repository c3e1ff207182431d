using ProtoBuf;

namespace tf
{
    /// <summary>
    /// The answer to entering a match.
    /// </summary>
    [ProtoContract]
    public class CSEnterFightRes
    {
        [ProtoMember(1)]
        public int RetCode;
    }
}
