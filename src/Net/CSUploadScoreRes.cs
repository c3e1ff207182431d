using ProtoBuf;

namespace tf
{
    /// <summary>
    /// The answer to a score upload.
    /// </summary>
    [ProtoContract]
    public class CSUploadScoreRes
    {
        [ProtoMember(1)]
        public int RetCode;
    }
}
