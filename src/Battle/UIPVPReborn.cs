using System;
using UnityEngine;

/// <summary>
/// The respawn screen of the escape mode: who killed the hero and with which gun, and a countdown;
/// when it reaches zero OnFinish is called.
/// </summary>
public class UIPVPReborn : UIBase
{
    public UILabel lblKillNumber;   //击杀数
    public UILabel lblLevel;        //等级
    public UILabel lblName;         //凶手名字
    public UILabel lblGunName;      //凶手枪名
    public UITexture txtGun;        //凶手枪图
    public UILabel lblTime;         //倒计时

    [HideInInspector]
    public Action OnFinish;

    private object m_Timer;
    private int m_LeftTime;

    public void StartCountDown(int seconds)
    {
        StopCountDown();
        m_LeftTime = seconds;
        lblTime.text = m_LeftTime.ToString();
        m_Timer = Timer.Instance.Add(1f, -1, OnSecond);
    }

    private void OnSecond()
    {
        m_LeftTime--;
        lblTime.text = m_LeftTime.ToString();
        if (m_LeftTime <= 0)
        {
            StopCountDown();
            if (OnFinish != null)
            {
                OnFinish();
            }
        }
    }

    private void StopCountDown()
    {
        if (m_Timer != null)
        {
            Timer.Instance.Remove(m_Timer);
            m_Timer = null;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        StopCountDown();
    }
}
