using ProtoBuf;

namespace tf
{
    /// <summary>
    /// Uploads a score to a ranking.
    /// </summary>
    [ProtoContract]
    public class CSUploadScoreReq
    {
        [ProtoMember(1)]
        public int rank_type;

        [ProtoMember(2)]
        public int score;
    }
}
