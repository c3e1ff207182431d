using ProtoBuf;

namespace tf
{
    /// <summary>
    /// Uploads the player's currencies before a ranked match.
    /// </summary>
    [ProtoContract]
    public class UploadRoleReq
    {
        [ProtoMember(1)]
        public CheatInfo cheat_info;
    }
}
