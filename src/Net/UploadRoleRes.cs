using ProtoBuf;

namespace tf
{
    /// <summary>
    /// The answer to a role upload.
    /// </summary>
    [ProtoContract]
    public class UploadRoleRes
    {
        [ProtoMember(1)]
        public int RetCode;
    }
}
