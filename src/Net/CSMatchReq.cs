using ProtoBuf;

namespace tf
{
    /// <summary>
    /// Asks for opponents (match_type 1 = ranked, 2 = melee, 3 = gun king).
    /// </summary>
    [ProtoContract]
    public class CSMatchReq
    {
        [ProtoMember(1)]
        public int match_type;

        [ProtoMember(2)]
        public int role_attack;

        [ProtoMember(3)]
        public int role_hp;

        [ProtoMember(4)]
        public int role_level;
    }
}
