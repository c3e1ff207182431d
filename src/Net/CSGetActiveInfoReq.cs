using ProtoBuf;

namespace tf
{
    /// <summary>
    /// Asks for the details of one event.
    /// </summary>
    [ProtoContract]
    public class CSGetActiveInfoReq
    {
        [ProtoMember(1)]
        public int active_type;

        [ProtoMember(2)]
        public int sub_type;
    }
}
