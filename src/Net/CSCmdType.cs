/*
 * Lists every command of the client-server protocol as consecutive pairs from 1 to 42. Each
 * numbered pair matches one request/reply pair of message classes, such as CS_BUY_GOODS_REQ with
 * CSBuyGoodsReq and CSBuyGoodsRes.
 */
namespace tf
{
    /// <summary>
    /// Command numbers of the protocol. Each request is odd and its reply is the next number
    /// (reply = request + 1); the number travels in the X-Cmd header of the HTTP exchange.
    /// </summary>
    public enum CSCmdType
    {
        /// <summary>
        /// The server-time pair takes 1 and 2, so the first request is 1.
        /// </summary>
        GET_SERVER_TIME_REQ = 1,
        GET_SERVER_TIME_RES = 2,

        CS_QUERY_RANK_REQ = 3,
        CS_QUERY_RANK_RES = 4,

        CS_QUERY_MYRANK_REQ = 5,
        CS_QUERY_MYRANK_RES = 6,

        CS_GET_ACTIVEINFO_REQ = 7,
        CS_GET_ACTIVEINFO_RES = 8,

        CS_GET_ACTIVE_CENTER_REQ = 9,
        CS_GET_ACTIVE_CENTER_RES = 10,

        CS_QUERY_SCUFFLE_BOX_REQ = 11,
        CS_QUERY_SCUFFLE_BOX_RES = 12,

        CS_RAND_NAME_REQ = 13,
        CS_RAND_NAME_RES = 14,

        CS_QUERY_NOVICE_PACKAGE_REQ = 15,
        CS_QUERY_NOVICE_PACKAGE_RES = 16,

        CS_UPLOAD_SCORE_REQ = 17,
        CS_UPLOAD_SCORE_RES = 18,

        CS_GET_ACTIVE_REWARD_REQ = 19,
        CS_GET_ACTIVE_REWARD_RES = 20,

        CS_UPLOAD_USER_PHONE_REQ = 21,
        CS_UPLOAD_USER_PHONE_RES = 22,

        CS_LUCK_DRAW_REQ = 23,
        CS_LUCK_DRAW_RES = 24,

        CS_BUY_GOODS_REQ = 25,
        CS_BUY_GOODS_RES = 26,

        CS_GET_SCORE_REWARD_REQ = 27,
        CS_GET_SCORE_REWARD_RES = 28,

        CS_QUERY_SHOP_REQ = 29,
        CS_QUERY_SHOP_RES = 30,

        CS_GET_PLAYER_DATA_REQ = 31,
        CS_GET_PLAYER_DATA_RES = 32,

        CS_QUERY_REWARD_STATE_REQ = 33,
        CS_QUERY_REWARD_STATE_RES = 34,

        UPLOAD_ROLE_REQ = 35,
        UPLOAD_ROLE_RES = 36,

        CS_SCUFFLE_DAILY_REWARD_REQ = 37,
        CS_SCUFFLE_DAILY_REWARD_RES = 38,

        /// <summary>
        /// Entering a fight takes 39 and 40, carried by CSEnterFightReq and CSEnterFightRes.
        /// </summary>
        CS_ENTER_FIGHT_REQ = 39,
        CS_ENTER_FIGHT_RES = 40,

        /// <summary>
        /// Match is the last pair, 41 and 42. A new command would take 43 and 44 to keep requests
        /// odd.
        /// </summary>
        CS_MATCH_REQ = 41,
        CS_MATCH_RES = 42,
    }
}
