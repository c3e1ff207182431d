using ProtoBuf;

namespace tf
{
    /// <summary>
    /// Sends the phone number and address for a real-goods prize.
    /// </summary>
    [ProtoContract]
    public class CSUploadUserPhoneReq
    {
        [ProtoMember(1)]
        public string phone_num = "";

        [ProtoMember(2)]
        public string address = "";

        [ProtoMember(3)]
        public string reward_info = "";

        [ProtoMember(4)]
        public string consumer_info = "";

        [ProtoMember(5)]
        public int active_type;

        [ProtoMember(6)]
        public int active_id;
    }
}
