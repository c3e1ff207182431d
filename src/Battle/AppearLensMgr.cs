using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enemy intro close-ups (出将): remembers which enemy ids have had their intro, and runs the
/// close-up camera (CameraMomeFov) on a new enemy. When the camera has zoomed in, toFinishCall
/// is raised (the battle screen shows the intro card); FinishLens removes the camera again.
/// </summary>
public class AppearLensMgr
{
    /// <summary>
    /// Raised when the close-up camera has zoomed in on the enemy.
    /// </summary>
    public static Action toFinishCall;

    private static AppearLensMgr instance;

    public static AppearLensMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AppearLensMgr();
            }
            return instance;
        }
    }

    //敌人id -> 0 未出场, 1 已出场
    private Dictionary<int, int> m_LensStates = new Dictionary<int, int>();
    private GameObject m_LensCamera;

    public int GetEeneyLensState(int enemyId)
    {
        int state;
        if (m_LensStates.TryGetValue(enemyId, out state))
        {
            return state;
        }
        return 0;
    }

    public void SetEeneyLensState(int enemyId, int state)
    {
        m_LensStates[enemyId] = state;
    }

    /// <summary>
    /// Puts a close-up camera beside the enemy; it zooms in and then raises toFinishCall.
    /// </summary>
    public void ShowLens(GameObject enemy, EnemyCloseup config)
    {
        FinishLens();
        CameraMomeFov.Tofinish = OnLensZoomedIn;
        m_LensCamera = new GameObject("AppearLensCamera");
        m_LensCamera.AddComponent<Camera>();
        CameraMomeFov fov = m_LensCamera.AddComponent<CameraMomeFov>();
        fov.obj = enemy;
        fov.lookConfig = config;
    }

    /// <summary>
    /// Removes the close-up camera (the main camera comes back when it is destroyed).
    /// </summary>
    public void FinishLens()
    {
        if (m_LensCamera != null)
        {
            UnityEngine.Object.Destroy(m_LensCamera);
            m_LensCamera = null;
        }
    }

    private static void OnLensZoomedIn()
    {
        if (toFinishCall != null)
        {
            toFinishCall();
        }
    }
}
