using ProtoBuf;

namespace tf
{
    /// <summary>
    /// The answer to a phone upload.
    /// </summary>
    [ProtoContract]
    public class CSUploadUserPhoneRes
    {
        [ProtoMember(1)]
        public int RetCode;
    }
}
