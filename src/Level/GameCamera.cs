using UnityEngine;

/// <summary>
/// The level's player camera (on the Prefabs/Camera/cameraplayer object): its Camera, field of
/// view and visibility.
/// </summary>
public class GameCamera : MonoBehaviour
{
    public static GameCamera Instance;

    public float DefaultFOV = 60f;
    public Camera MainCamera;

    private void Awake()
    {
        Instance = this;
        MainCamera = GetComponent<Camera>();
        if (MainCamera == null)
        {
            MainCamera = gameObject.AddComponent<Camera>();
        }
        MainCamera.fieldOfView = DefaultFOV;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void SetFov(float fov, float time = 0)
    {
        MainCamera.fieldOfView = fov;
    }

    public void ShowMainCamera(bool show)
    {
        MainCamera.enabled = show;
    }
}
