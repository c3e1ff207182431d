using System.Collections.Generic;
using ProtoBuf;

namespace tf
{
    /// <summary>
    /// The opponents found, by side, and the player's side (role_camp 1 = police).
    /// </summary>
    [ProtoContract]
    public class CSMatchRes
    {
        [ProtoMember(1)]
        public int RetCode;

        [ProtoMember(2)]
        public int match_type;

        [ProtoMember(3)]
        public int role_camp;

        [ProtoMember(4)]
        public List<AiData> police_ai_data_list = new List<AiData>();

        [ProtoMember(5)]
        public List<AiData> bandit_ai_data_list = new List<AiData>();

        [ProtoMember(6)]
        public List<AiData> general_ai_data_list = new List<AiData>();
    }
}
