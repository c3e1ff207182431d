/*
 * Keeps a counter in ObscuredPrefs under "ActiveLimitMode" that Add raises by one while the timed
 * headshot challenge activity is running, and that IsOpen resets to zero when it is not.
 * UploadIntegral sends the counter as an add-up rank score and runs the stored callback on a
 * successful reply.
 */
using System;
using Net;
using CodeStage.AntiCheat.ObscuredTypes;

public class ActiveLimitMag
{
    static ActiveLimitMag instance;
    Action CallBack;
    public ActiveLimitMag() { }
    public static ActiveLimitMag Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ActiveLimitMag();
            }
            return instance;
        }
    }

    public void UploadIntegral(Action _CallBack)
    {
        CallBack = _CallBack;

        tf.CSUploadScoreReq req = new tf.CSUploadScoreReq();
        req.rank_type = (int)tf.EnmRankType.RankTypeAddUp;
        req.score = Load();

        // The listener is registered before sending so the reply is caught; OnUploadIntegral
        // removes it after any reply.
        HttpHelper.HH.AddListener(tf.CSCmdType.CS_UPLOAD_SCORE_RES, OnUploadIntegral);
        HttpHelper.HH.SendMsg(tf.CSCmdType.CS_UPLOAD_SCORE_REQ, req, false);
    }

    public void OnUploadIntegral(Message msg)
    {
        if (msg != null)
        {
            tf.CSUploadScoreRes res = msg.Body<tf.CSUploadScoreRes>();
            if (res != null && res.RetCode == 0)
            {
                // The callback runs only when RetCode is 0; otherwise it is not run.
                CallBack.Invoke();
            }
        }
        HttpHelper.HH.RemoveListener(tf.CSCmdType.CS_UPLOAD_SCORE_RES, OnUploadIntegral);
    }

    public bool IsOpen()
    {
        tf.CSGetActiveCenterRes.ActiveInfo info = OperateCenter.Instance.GetDuringActive(tf.EnmActiveType.EnmActiveTypeTimedChallengeHeadshot);
        if (info != null)
        {
            return true;
        }
        // Clearing here means a count never carries over once the activity has ended.
        delete();
        return false;
    }

    public void Add()
    {
        if (IsOpen())
        {
            Save();
        }
    }

    public ObscuredInt Load()
    {
        return ObscuredPrefs.GetInt("ActiveLimitMode");
    }

    public void Save()
    {
        // Reads then writes back, so a stored 3 becomes 4.
        ObscuredPrefs.SetInt("ActiveLimitMode", Load() + 1);
    }

    public void delete()
    {
        ObscuredPrefs.SetInt("ActiveLimitMode", 0);
    }

}
