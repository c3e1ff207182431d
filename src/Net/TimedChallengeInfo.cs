using System.Collections.Generic;
using ProtoBuf;

namespace tf
{
    /// <summary>
    /// A timed challenge event and its reward rows.
    /// </summary>
    [ProtoContract]
    public class TimedChallengeInfo
    {
        [ProtoMember(1)]
        public int active_id;

        [ProtoMember(2)]
        public List<TimedChallengeRewardInfo> timed_challenge_reward_list = new List<TimedChallengeRewardInfo>();
    }
}
