/*
 * Protobuf contract for one ranking entry, whose rank, name, score, fight count, win rate and MVP
 * count travel as fields 1 to 6.
 */
using ProtoBuf;

namespace tf
{
    /// <summary>
    /// One entry of a ranking.
    /// </summary>
    [ProtoContract]
    public class RankInfo
    {
        [ProtoMember(1)]
        public int rank;

        [ProtoMember(2)]
        public string name = "";

        [ProtoMember(3)]
        public int score;

        [ProtoMember(4)]
        public int fight_num;

        [ProtoMember(5)]
        public int win_rate;

        [ProtoMember(6)]
        public int mvp_num;
    }
}
