using ProtoBuf;

namespace tf
{
    /// <summary>
    /// A random nickname.
    /// </summary>
    [ProtoContract]
    public class CSRandNameRes
    {
        [ProtoMember(1)]
        public int RetCode;

        [ProtoMember(2)]
        public string Name = "";
    }
}
