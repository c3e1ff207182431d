using ProtoBuf;

namespace tf
{
    /// <summary>
    /// Tells the server a match starts (type 1 = ranked, 3 = melee or gun king).
    /// </summary>
    [ProtoContract]
    public class CSEnterFightReq
    {
        [ProtoMember(1)]
        public int type;
    }
}
