using ProtoBuf;

namespace tf
{
    /// <summary>
    /// Uploads a score to a ranking; a match's result (ranked or melee) also tells whether the
    /// player won and was the MVP.
    /// </summary>
    [ProtoContract]
    public class CSUploadScoreReq
    {
        [ProtoMember(1)]
        public int rank_type;

        [ProtoMember(2)]
        public int score;

        [ProtoMember(3)]
        public bool win;

        [ProtoMember(4)]
        public bool mvp;
    }
}
