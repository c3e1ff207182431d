/*
 * Close-up camera that hides the main game camera while it exists, parks itself in front of obj
 * and zooms its field of view from 70 to 20 and back. Start places and aims it, then a coroutine
 * sets rotate to 1 after half a second. LateUpdate then drives the zoom as a small state machine
 * on rotate and calls the static Tofinish and Backfinish hooks when each leg lands.
 */
using DG.Tweening;
using UnityEngine;

public class CameraMomeFov : MonoBehaviour
{
	public delegate void CameraFovCall();

	private enum RoteType
	{
		None,
		RotTo,
		Wait,
		RotFrom
	}

	public GameObject obj;

	public float distance = 10f;

	public float height = 2f;

	public float damping = 5f;

	public float rotationDamping = 10f;

	public float bumperDistanceCheck = 2.5f;

	public float bumperCameraHeight = 1f;

	private bool smoothRotation;

	public float x_;

	private Vector3 targetLookAtOffset;

	private Vector3 bumperRayOffset;

	private int rotate;

	public float m_fovSpeed = 1f;

	public float m_Aspeed = 1f;

	/// <summary>
	/// These static hooks are shared by every instance and default to empty methods, so the null
	/// checks in LateUpdate pass and a call does nothing until something replaces them.
	/// </summary>
	public static CameraFovCall Tofinish = TofinishiCall;

	public static CameraFovCall Backfinish = BackFinishCall;

	private float m_fovTo = 20f;

	private float m_fovFrom = 70f;

	private Camera mcamera;

	public EnemyCloseup lookConfig;

	private Coroutine Routine;

	private void Awake()
	{
		if (GameCamera.Instance != null)
		{
			GameCamera.Instance.ShowMainCamera(show: false);
		}
	}

	private void Start()
	{
		mcamera = transform.GetComponent<Camera>();
		lookatobj(obj.transform);
		mcamera.fieldOfView = m_fovFrom;
		Routine = Client.StartMonoCoroutine(OnStartFil());
	}

	private void OnDestroy()
	{
		if (GameCamera.Instance != null)
		{
			GameCamera.Instance.ShowMainCamera(show: true);
		}
	}

	private System.Collections.IEnumerator OnStartFil()
	{
		yield return new WaitForSeconds(0.5f);
		// Starts the zoom-in leg; while rotate is 0, LateUpdate changes nothing.
		rotate = 1;
		if (Routine != null)
		{
			Client.StopMonoCoroutine(Routine);
		}
	}

	private void LateUpdate()
	{
		obj = null;
		if (!obj)
		{
			if (rotate == 1)
			{
				float fovLeft = Mathf.Abs(mcamera.fieldOfView - m_fovTo);
				if (fovLeft > 0.1f)
				{
					// The lerp factor grows each frame, so the zoom speeds up. With speed 1 and a
					// 0.02 s frame, speed becomes 1.02 and the field of view moves from 70 to
					// about 68.98.
					m_fovSpeed += m_Aspeed * Time.deltaTime;
					mcamera.fieldOfView = Mathf.Lerp(mcamera.fieldOfView, m_fovTo, m_fovSpeed * Time.deltaTime);
				}
				else
				{
					// Within 0.1 of the target it snaps exactly to 20, holds there in state 2 and
					// fires Tofinish once.
					mcamera.fieldOfView = m_fovTo;
					rotate = 2;
					if (Tofinish != null)
					{
						Tofinish();
					}
				}
			}
			else if (rotate == 2)
			{
				mcamera.fieldOfView = m_fovTo;
			}
			else if (rotate == 3)
			{
				float fovLeft = Mathf.Abs(mcamera.fieldOfView - m_fovFrom);
				if (fovLeft > 0.1f)
				{
					// On the way back the factor shrinks by the same rate instead of growing.
					m_fovSpeed -= m_Aspeed * Time.deltaTime;
					mcamera.fieldOfView = Mathf.Lerp(mcamera.fieldOfView, m_fovFrom, m_fovSpeed * Time.deltaTime);
				}
				else
				{
					mcamera.fieldOfView = m_fovFrom;
					rotate = 0;
					if (Backfinish != null)
					{
						Backfinish();
					}
				}
			}
		}
	}

	private void lookatobj(Transform target)
	{
		// x_, height and distance are offsets in the target's local space, so the camera's spot
		// follows the target's facing.
		Vector3 vector = target.TransformPoint(x_, height, distance);
		transform.position = vector;
		Vector3 position = target.position;
		Quaternion lookRotation = Quaternion.LookRotation(position - transform.position, target.up);
		if (smoothRotation)
		{
			transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * rotationDamping);
		}
		else
		{
			transform.rotation = lookRotation;
		}
		if (lookConfig != null && lookConfig.type.Equals("human"))
		{
			vector += new Vector3(0f, 1f, 0f);
		}
		else if (lookConfig != null && lookConfig.type.Equals("tanke"))
		{
			vector += new Vector3(0f, 1f, 0f);
		}
		else if (lookConfig != null && lookConfig.type.Equals("turret"))
		{
			vector += new Vector3(0f, 1f, 0f);
		}
		transform.position = vector;
	}

	public static void TofinishiCall()
	{
	}

	public static void BackFinishCall()
	{
	}
}
