using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class ClickAction : GuideBaseAction
{
	private GameObject parent;

	private GameObject clickObject;

	private List<GameObject> clickObjects = new List<GameObject>();

	private GameObject fire;

	private Transform fireParent;

	private UIEventListener.VoidDelegate CallBack;

	private Coroutine Routine;

	public override void InitGuideAttr(GuideAttr attr)
	{
		guideAttr = attr;
	}

	/// <summary>
	/// Waits one frame so the UI named in param exists before GameObject.Find runs.
	/// </summary>
	private System.Collections.IEnumerator DealClick(string param)
	{
		yield return new WaitForEndOfFrame();
		if (param.Contains("Abtn_noob") || param.Contains("Ubtn_noob"))
		{
			if (StorageMgr.Instance.storage != null)
			{
				StorageMgr.Instance.storage.ShowGunById(1101);
			}
		}
		// Comma lists add ClickListener alongside existing handlers, and a click on any of them
		// takes it off them all. A single name replaces the handler and keeps the old one in
		// CallBack to call later.
		if (param.Contains(","))
		{
			string[] widgetNames = param.Split(',');
			for (int i = 0; i < widgetNames.Length; i++)
			{
				string clickName = "Client/UI Root/" + widgetNames[i];
				if (i == 0)
				{
					clickObject = GameObject.Find(clickName);
					UIEventListener.Get(clickObject).onClick += ClickListener;
					clickObjects.Add(clickObject);
				}
				else
				{
					GameObject gameObject = GameObject.Find(clickName);
					UIEventListener.Get(gameObject).onClick += ClickListener;
					clickObjects.Add(gameObject);
				}
			}
		}
		else
		{
			clickObject = GameObject.Find("Client/UI Root/" + param);
			if (clickObject == null)
			{
				Debugger.Log("guideAttr--->" + guideAttr.guideStep + "   " + guideAttr.guideSubStep + "   " + param);
				// Nothing to point at: the joystick comes back and the step stays pending, as for a
				// screen that has closed.
				Rocker.RockerEvent = PlayerControlsMobile.OnRockerEvent;
				yield break;
			}
			if (clickObject != null)
			{
				CallBack = UIEventListener.Get(clickObject).onClick;
				UIEventListener.Get(clickObject).onClick = ClickListener;
			}
		}
		switch (guideAttr.maskType)
		{
		case 1:
		{
			GameObject guideBg = GameObject.Find("Client/UI Root/Guide/bg");
			// Mask type 1 reparents the button onto the guide background so it shows above the
			// mask. Toggling it off and on makes the UI refresh under its new parent.
			parent = clickObject.transform.parent.gameObject;
			clickObject.transform.parent = guideBg.transform;
			clickObject.SetActive(false);
			clickObject.SetActive(true);
			break;
		}
		}
		if (guideAttr.angle != 0)
		{
			// Only the last three digits of angle give the arrow's z rotation; for example, 1090
			// becomes 90 degrees.
			int arrowAngle = guideAttr.angle % 1000;
			fire = GuideMgr.Instance.uiGuide.fire;
			fireParent = fire.transform.parent.transform;
			fire.transform.parent = clickObject.transform.parent;
			fire.transform.localPosition = clickObject.transform.localPosition;
			Quaternion localRotation = default(Quaternion);
			localRotation.eulerAngles = new Vector3(0f, 0f, arrowAngle);
			fire.transform.localRotation = localRotation;
			fire.SetActive(true);
		}
		else
		{
			fire = GuideMgr.Instance.uiGuide.fingersClick;
			fireParent = fire.transform.parent.transform;
			fire.transform.parent = clickObject.transform.parent;
			fire.transform.localPosition = clickObject.transform.localPosition;
			fire.SetActive(true);
		}
		if (Routine != null)
		{
			Client.StopMonoCoroutine(Routine);
		}
	}

	public override void PerformAction(string param)
	{
		base.PerformAction(param);
		if (guideAttr.voice != null)
		{
			SoundMgr.Instance.PlayGuideClip(guideAttr.voice);
		}
		Routine = Client.StartMonoCoroutine(DealClick(param));
		// Joystick input is cut while a click step is pending; ClickListener restores it, as does a
		// widget that is not there.
		Rocker.RockerEvent = null;
	}

	public override void FreeAction()
	{
		base.FreeAction();
		if (guideAttr.voice != null)
		{
			SoundMgr.Instance.StopGuideVoice();
		}
		// The pointer goes back to the guide, as ClickListener does, so a screen closed while the
		// step waits doesn't destroy it.
		if (fire != null)
		{
			fire.transform.parent = fireParent;
		}
	}

	public void ClickListener(GameObject go)
	{
		Rocker.RockerEvent = PlayerControlsMobile.OnRockerEvent;
		UIEventListener.Get(go).onClick -= ClickListener;
		for (int i = 0; i < clickObjects.Count; i++)
		{
			UIEventListener.Get(clickObjects[i]).onClick -= ClickListener;
		}
		GuideActionMgr.Instance.DealPostAction(guideAttr);
		switch (guideAttr.maskType)
		{
		case 1:
			if (clickObject != null)
			{
				if (parent == null)
				{
					Object.Destroy(clickObject);
				}
				else
				{
					// The button goes back under its first parent; if that parent is gone, the
					// button is destroyed instead.
					clickObject.transform.parent = parent.transform;
				}
			}
			break;
		}
		if (clickObject != null)
		{
			clickObject.SetActive(false);
			clickObject.SetActive(true);
		}
		if (fire != null)
		{
			fire.transform.parent = fireParent;
		}
		fire.SetActive(false);
		GuideMgr.Instance.on_Trigger_SubStep_Finish(guideAttr.guideStep, guideAttr.guideSubStep);
		if (CallBack != null)
		{
			// The saved handler is put back only for single-name steps, the only case where it was
			// replaced.
			if (!guideAttr.actionParam.Contains(","))
			{
				UIEventListener.Get(go).onClick = CallBack;
			}
			CallBack(go);
		}
	}
}
