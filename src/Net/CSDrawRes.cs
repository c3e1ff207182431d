using ProtoBuf;

namespace tf
{
    /// <summary>
    /// The prize drawn; status 0 = drawn.
    /// </summary>
    [ProtoContract]
    public class CSDrawRes
    {
        [ProtoMember(1)]
        public int RetCode;

        [ProtoMember(2)]
        public int status;

        [ProtoMember(3)]
        public JackpotGoodsInfo jockpot;
    }
}
