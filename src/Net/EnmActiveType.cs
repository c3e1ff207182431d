namespace tf
{
    /// <summary>
    /// Event types, as the server sends them in active_type and ActiveInfo.type. The event
    /// centre (UIActiveMgr) names them EnmActiveType_*; the event modes and OperateCenter use the
    /// older names. Two names of one event share one value.
    /// </summary>
    public enum EnmActiveType
    {
        EnmActiveCollect = 1,
        EnmActiveType_Collect = 1,

        EnmActiveType_PVPRank = 2,

        EnmCheckin = 3,
        EnmActiveType_Checkin = 3,

        EnmActiveInvestment = 4,
        EnmActiveType_Deposit = 4,

        EnmActiveTypeRecharge = 5,
        EnmActiveType_ChargeRank = 5,

        EnmActiveType_OnlineReward = 6,

        EnmTreasureX = 7,

        EnmActiveTypeTimedChallengeHeadshot = 8,
        EnmActiveType_LimitGift = 8,

        EnmActiveTypeTimedChallengeKill = 9,
        EnmActiveType_LimitGiftTwo = 9,

        EnmActiveTypeChristmas = 11,
        EnmActiveType_ScoreExchange = 11,

        EnmActiveTypeGoldenEgg = 12,
        EnmActiveType_Lottery = 12,

        EnmActiveTypeNewCheckin = 13,
        EnmActiveType_SignInDraw = 13,

        EnmMiguVideo = 14,

        EnmActiveTypeCoolSummer = 16,
        EnmActiveType_CoolSummer = 16,
    }
}
