using ProtoBuf;

namespace tf
{
    /// <summary>
    /// Asks for the list of events.
    /// </summary>
    [ProtoContract]
    public class CSGetActiveCenterReq
    {
        [ProtoMember(1)]
        public int action_type;
    }
}
