using System.Collections;
using UnityEngine;

/// <summary>
/// The game's start: sits on the kept "Client" object (with the "UI Root" under it), creates the systems, asks the
/// server for its running events (and a running timed challenge's details) and then loads the Main scene; ticks the
/// systems each frame and runs the game's coroutines for classes that are not MonoBehaviours.
/// </summary>
public class Client : MonoBehaviour
{
    static Client instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        if (transform.Find("UI Root") == null)
        {
            GameObject uiRoot = new GameObject("UI Root");
            uiRoot.AddComponent<UIRoot>();
            uiRoot.transform.SetParent(transform, false);
        }
        DataCenter.Instance.GetType();
        new OperateCenter();
        new HallSys();
        new LevelSys();
        // The start asks the server for its running events, so that the hall shows their buttons and popups;
        // the hall loads once the reply (or the failure) is in.
        Net.HttpHelper.HH.SendMsg(tf.CSCmdType.CS_GET_ACTIVE_CENTER_REQ, new tf.CSGetActiveCenterReq() { action_type = 2 }, OnActiveCenter);
    }

    void OnActiveCenter(Net.Message msg)
    {
        tf.CSGetActiveCenterRes res = msg != null ? msg.Body<tf.CSGetActiveCenterRes>() : null;
        if (res != null && res.RetCode == 0)
        {
            OperateCenter.Instance.SetActiveCenter(res, msg.Head.timestamp);
            // A running timed challenge's details come along, so that the battles count toward its rewards before
            // the event centre is opened.
            foreach (tf.EnmActiveType type in new[] { tf.EnmActiveType.EnmActiveTypeTimedChallengeHeadshot, tf.EnmActiveType.EnmActiveTypeTimedChallengeKill })
            {
                if (OperateCenter.Instance.ActiveIsDuring(type))
                {
                    Net.HttpHelper.HH.SendMsg(tf.CSCmdType.CS_GET_ACTIVEINFO_REQ, new tf.CSGetActiveInfoReq() { active_type = (int)type }, OnChallengeInfo);
                }
            }
        }
        SceneMgr.Instance.LoadLevel("Main");
    }

    void OnChallengeInfo(Net.Message msg)
    {
        tf.CSGetActiveInfoRes res = msg != null ? msg.Body<tf.CSGetActiveInfoRes>() : null;
        if (res != null && res.RetCode == 0 && res.timed_challenge_info != null)
        {
            OperateCenter.Instance.SetActiveInfo(res, msg.Head.timestamp);
        }
    }

    void Update()
    {
        Net.HttpHelper.HH.Update();
        Timer.Instance.Update();
        if (LevelSys.Instance != null && LevelSys.Instance.IsActive())
        {
            LevelSys.Instance.Update();
        }
    }

    public static Coroutine StartMonoCoroutine(IEnumerator routine)
    {
        return instance.StartCoroutine(routine);
    }

    public static void StopMonoCoroutine(Coroutine routine)
    {
        if (instance != null && routine != null)
        {
            instance.StopCoroutine(routine);
        }
    }
}
