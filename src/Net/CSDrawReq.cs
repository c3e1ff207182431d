using ProtoBuf;

namespace tf
{
    /// <summary>
    /// Draws in a lottery event.
    /// </summary>
    [ProtoContract]
    public class CSDrawReq
    {
        [ProtoMember(1)]
        public int active_id;

        [ProtoMember(2)]
        public int active_type;

        [ProtoMember(3)]
        public int draw_times;
    }
}
