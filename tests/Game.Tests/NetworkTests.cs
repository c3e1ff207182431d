/*
 * Tests the score upload and the server-time calls against the test server. Each test starts the
 * server and the game, calls ActiveLimitMag or OperateCenter, then pumps frames with RunUntil
 * until a callback or reply handler fires, and checks what the server ranked. ServerScore returns
 * -1 when the player has no row, so a refused or lost upload reads as -1.
 */
using System;
using System.Collections.Generic;
using Net;
using tf;
using Xunit;

public class NetworkTests : GameTest
{
    const int AddUp = (int)EnmRankType.RankTypeAddUp;

    /// <summary>
    /// Looks up the player's row in the add-up ranking by name; -1 means the server holds no score
    /// for the player.
    /// </summary>
    int ServerScore()
    {
        RankInfo mine = server.Ranked(AddUp).Find(r => r.name == GameServer.PlayerName);
        return mine != null ? mine.score : -1;
    }

    [Fact]
    public void UploadIntegralSendsTheSavedCountAndCallsBackOnceRanked()
    {
        StartServer();
        StartGame();
        // Three saves give a local count of 3, which the upload must send.
        for (int i = 0; i < 3; i++) ActiveLimitMag.Instance.Save();
        var heldAtCallback = new List<int>();

        // The callback records the server score at the moment it runs, so a recorded 3 shows it
        // runs only after the score is ranked.
        ActiveLimitMag.Instance.UploadIntegral(() => heldAtCallback.Add(ServerScore()));
        RunUntil(() => heldAtCallback.Count > 0);
        // The extra half second gives a second callback time to show up; the expected array allows
        // exactly one.
        Run(0.5f);

        Assert.Equal(new[] { 3 }, heldAtCallback);
        List<RankInfo> ranks = server.Ranked(AddUp);
        Assert.Equal(new[] { "Falcon", "Viper", "Ghost", "Player" }, ranks.ConvertAll(r => r.name));
        Assert.Equal(4, ranks[3].rank);
    }

    [Fact]
    public void GetServerTimeCallsBackAndGetTimesGivesTheServersDate()
    {
        StartServer();
        StartGame();
        bool called = false;

        OperateCenter.Instance.GetServerTime(() => called = true);
        RunUntil(() => called);

        // The server's date is compared with the local clock, allowing five seconds either way.
        Assert.InRange((OperateCenter.Instance.GetTimes() - DateTime.Now).TotalSeconds, -5, 5);
    }

    [Fact]
    public void RefusedUploadSkipsTheCallbackAndTheNextUploadCallsBackOnce()
    {
        StartServer();
        StartGame();
        // With this saved mode the upload is refused: the reply's RetCode is 1, no callback runs
        // and no score is ranked.
        UnityEngine.PlayerPrefs.SetInt("ActiveLimitMode", -4);
        int calls = 0;
        Message refused = null;
        // The raw reply is watched because a refused upload never calls back, so the callback
        // alone can't be awaited.
        HttpHelper.HandlerDelegate watch = m => refused = m;
        HttpHelper.HH.AddListener(CSCmdType.CS_UPLOAD_SCORE_RES, watch);

        ActiveLimitMag.Instance.UploadIntegral(() => calls++);
        RunUntil(() => refused != null);
        Run(0.5f);

        Assert.Equal(1, refused.Body<CSUploadScoreRes>().RetCode);
        Assert.Equal(0, calls);
        Assert.Equal(-1, ServerScore());

        HttpHelper.HH.RemoveListener(CSCmdType.CS_UPLOAD_SCORE_RES, watch);
        // Clearing the saved state and saving once leaves a count of 1, which the second upload
        // ranks.
        ActiveLimitMag.Instance.delete();
        ActiveLimitMag.Instance.Save();
        ActiveLimitMag.Instance.UploadIntegral(() => calls++);
        RunUntil(() => calls > 0);
        Run(0.5f);

        Assert.Equal(1, calls);
        Assert.Equal(1, ServerScore());
    }

    [Fact]
    public void WithTheServerStoppedTheHandlerGetsANullMessage()
    {
        StartServer();
        StartGame();
        // Stopped before either request, so both requests fail.
        server.Dispose();
        var got = new List<Message>();
        bool timeCalled = false;
        HttpHelper.HH.AddListener(CSCmdType.CS_UPLOAD_SCORE_RES, got.Add);

        // The throwing callback makes the test fail if a failed upload still calls back.
        ActiveLimitMag.Instance.UploadIntegral(() => throw new InvalidOperationException("called back"));
        OperateCenter.Instance.GetServerTime(() => timeCalled = true);
        RunUntil(() => got.Count > 0);
        Run(1f);

        Assert.Equal(new Message[] { null }, got);
        Assert.False(timeCalled);
    }
}
