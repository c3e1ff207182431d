using ProtoBuf;

namespace tf
{
    /// <summary>
    /// The discount switch of one payment point (state 1 = on).
    /// </summary>
    [ProtoContract]
    public class ChargingPointInfo
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public int state;
    }
}
