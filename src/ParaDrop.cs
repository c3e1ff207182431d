/*
 * Flies an air-drop carrier along a list of waypoints at a constant m_speed and releases cargo at
 * each intermediate waypoint. StartMoving places it at the first point and aims it at the second.
 * Update advances it each frame. On each intermediate waypoint it calls StartDropping, which
 * swings the hatch bone and raises Drop with the hatch position. On the last point it hides the
 * object and raises Over. With n points there are n-2 drops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 空投顶部炸开，用于空投
/// </summary>
public class ParaDrop : MonoBehaviour
{
    public float m_speed = 20;

    /// <summary>
    /// Index of the waypoint being flown toward; index 0 is only the start position.
    /// </summary>
    private int m_curDropPoint = 1;

    private List<Vector3> m_paraDropPos;

    //空投运动方向
    private Vector3 m_dir;

    private bool m_TaskStatus = true;

    public Action<Vector3> Drop;

    public Action Over;

    List<Transform> Bone;
    public void Awake()
    {
        Bone = new List<Transform>();
        for (int i = 1; i < 6; i++)
        {
            Bone.Add(transform.Find(string.Format("Bone006/Bone00{0}", UIHelper.Num(i))));
        }
    }
    /// <summary>
    /// 获取空投运动轨迹点
    /// </summary>
    /// <param name="_paraDropPos"></param>
    public void StartMoving(List<Vector3> _paraDropPos)
    {
        // At least three points are needed: a start, one or more drop points and an end. Shorter
        // lists are ignored and leave the object as it was.
        if (_paraDropPos == null || _paraDropPos.Count < 3)
        {
            return;
        }
        m_TaskStatus = true;
        m_curDropPoint = 1;
        transform.gameObject.SetActive(true);
        m_paraDropPos = _paraDropPos;
        transform.position = _paraDropPos[0];
        m_dir = m_paraDropPos[m_curDropPoint] - transform.position;
        m_dir.Normalize();
        transform.LookAt(m_paraDropPos[m_curDropPoint]);
    }

    private void ActionOver()
    {
        transform.gameObject.SetActive(false);
        if (Over != null)
        {
            Over();
        }
    }
    /// <summary>
    /// 开始投放物资
    /// </summary>
    private void StartDropping()
    {
        TipMgr.Instance.setTipTextInfo("开始空投", 24, new Vector3(0, -152), new Color32(255, 248, 0, 255), false, 1.0f);
        //bone3隔舱盖子和炸药打开
        Bone[4].Rotate(Vector3.forward * -100);
        // Two seconds later the hatch rotation is undone.
        Timer.Instance.Add(2, 1, () => {
            if (Bone != null && Bone.Count > 4)
                Bone[4].Rotate(Vector3.forward * 100);
        });
        if (Drop != null)
        {
            Drop(Bone[4].position);
        }
    }
    void Update()
    {
        if (!m_TaskStatus)
        {
            return;
        }

        transform.position = transform.position + m_dir * m_speed * Time.deltaTime;
        // Arrival uses a 1-unit radius. At m_speed 20 and 60 frames per second a step is about
        // 0.33 units, well inside it. On arrival the position snaps to the waypoint.
        if (Vector3.Distance(transform.position, m_paraDropPos[m_curDropPoint]) < 1)
        {
            transform.position = m_paraDropPos[m_curDropPoint];

            m_curDropPoint++;
            // For 3 points, reaching index 1 drops cargo. Reaching index 2 raises the index to 3,
            // which equals Count, and ends the flight.
            if (m_curDropPoint == m_paraDropPos.Count)
            {
                ActionOver();
                m_TaskStatus = false;
                return;
            }

            //开始投放
            StartDropping();

            m_dir = m_paraDropPos[m_curDropPoint] - transform.position;

            m_dir.Normalize();

            transform.LookAt(m_paraDropPos[m_curDropPoint]);
        }

        //BON3 炸开前螺旋
        for (int i = 0; i < 4; i++)
        {
            // Bones 0 to 3 spin 5 degrees per frame in flight; Bone[4], the hatch, is moved only
            // by StartDropping.
            Bone[i].Rotate(Vector3.left * 5);
        }

    }

}
