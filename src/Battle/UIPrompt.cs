using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Escort progress: a bar from the start of the car's route to its end, with the two stop points
/// marked on it and the car's marker moving along it.
/// </summary>
public class UIPrompt : MonoBehaviour
{
    public UISlider progress;   //路线进度
    public Transform stayMark1; //第一停靠点
    public Transform stayMark2; //第二停靠点
    public Transform carMark;   //车
    public float barLength = 400f;

    private List<Vector3> m_Path = new List<Vector3>();
    private List<float> m_Lengths = new List<float>();  //起点到每个路点的路程
    private float m_Total;

    /// <summary>
    /// Measures the route and places the two stop marks at their share of its length.
    /// </summary>
    public void InitPath(List<Vector3> path, int stay1, int stay2)
    {
        m_Path = new List<Vector3>(path);
        m_Lengths.Clear();
        m_Total = 0f;
        for (int i = 0; i < m_Path.Count; i++)
        {
            if (i > 0)
            {
                m_Total += Vector3.Distance(m_Path[i - 1], m_Path[i]);
            }
            m_Lengths.Add(m_Total);
        }
        PlaceMark(stayMark1, GetRate(m_Lengths[stay1]));
        PlaceMark(stayMark2, GetRate(m_Lengths[stay2]));
    }

    /// <summary>
    /// Moves the car's marker to the point of the route nearest to the car.
    /// </summary>
    public void RefreshUI(AgentOther car)
    {
        if (m_Path.Count < 2)
        {
            return;
        }
        Vector3 pos = car.Position;
        float best = float.MaxValue;
        float done = 0f;
        for (int i = 1; i < m_Path.Count; i++)
        {
            Vector3 a = m_Path[i - 1];
            Vector3 ab = m_Path[i] - a;
            float len = ab.magnitude;
            float t = 0f;
            if (len > 0f)
            {
                t = Mathf.Clamp01(Vector3.Dot(pos - a, ab) / (len * len));
            }
            Vector3 point = a + ab * t;
            float dis = (pos - point).sqrMagnitude;
            if (dis < best)
            {
                best = dis;
                done = m_Lengths[i - 1] + len * t;
            }
        }
        float rate = GetRate(done);
        if (progress != null)
        {
            progress.value = rate;
        }
        PlaceMark(carMark, rate);
    }

    private float GetRate(float length)
    {
        return m_Total > 0f ? length / m_Total : 0f;
    }

    private void PlaceMark(Transform mark, float rate)
    {
        if (mark == null)
        {
            return;
        }
        Vector3 p = mark.localPosition;
        p.x = -barLength / 2f + barLength * rate;
        mark.localPosition = p;
    }
}
