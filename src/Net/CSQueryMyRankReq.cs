using System.Collections.Generic;
using ProtoBuf;

namespace tf
{
    /// <summary>
    /// Asks for the player's own entry in each listed ranking.
    /// </summary>
    [ProtoContract]
    public class CSQueryMyRankReq
    {
        [ProtoMember(1)]
        public List<int> rank_type = new List<int>();
    }
}
