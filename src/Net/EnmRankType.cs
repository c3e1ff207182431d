namespace tf
{
    /// <summary>
    /// Ranking types, as sent in rank_type: 1 ranked PVP, 3 melee, 5 the timed challenge's
    /// cumulative ranking.
    /// </summary>
    public enum EnmRankType
    {
        EnmRankPvp = 1,
        EnmRankScuffle = 3,
        RankTypeAddUp = 5,
    }
}
