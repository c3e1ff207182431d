using ProtoBuf;

namespace tf
{
    /// <summary>
    /// Asks for a random nickname.
    /// </summary>
    [ProtoContract]
    public class CSRandNameReq
    {
        [ProtoMember(1)]
        public int Sex;
    }
}
