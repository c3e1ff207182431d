/*
 * Guide step that waits for any enemy death, leaving only the fire stick live and marking it with
 * an effect. Perform reroutes rocker input, optionally lifts the fire button above the guide mask
 * and parents the effect to it. The first enemy death runs the post action and finishes the
 * substep, and FreeAction puts input, effect and button back.
 */
using UnityEngine;

public class KillAction : GuideBaseAction
{
	private GameObject shootObject;

	private GameObject parent;

	private GameObject fire;

	private Transform fireParent;

	public override void InitGuideAttr(GuideAttr attr)
	{
		guideAttr = attr;
	}

	/// <summary>
	/// A filter that forwards only the rocker named Fire, so movement input is dropped during this
	/// step.
	/// </summary>
	public static void FireDectOnRockerEvent(Rocker.RockerData data)
	{
		if (data.name.Equals("Fire"))
		{
			PlayerControlsMobile.OnRockerEvent(data);
		}
	}

	public override void PerformAction(string param)
	{
		base.PerformAction(param);
		if (guideAttr.voice != null)
		{
			SoundMgr.Instance.PlayGuideClip(guideAttr.voice);
		}
		shootObject = GameObject.Find("Client/UI Root/Battle/RockerFire");
		parent = shootObject.transform.parent.gameObject;
		Rocker.RockerEvent -= PlayerControlsMobile.OnRockerEvent;
		Rocker.RockerEvent += FireDectOnRockerEvent;
		switch (guideAttr.maskType)
		{
		case 1:
		{
			GameObject guideBg = GameObject.Find("Client/UI Root/Guide/bg");
			shootObject.transform.parent = guideBg.transform;
			// Toggling after reparenting makes the button's components run their disable and
			// enable again under the new parent.
			shootObject.SetActive(false);
			shootObject.SetActive(true);
			guideBg.SetActive(true);
			break;
		}
		}
		fire = GameObject.Find("Client/UI Root/Guide/ef_dianji_kaihuo");
		if (fire == null)
		{
			// Falls back to the effect beside the fire button when it is not under the guide.
			fire = shootObject.transform.parent.Find("ef_dianji_kaihuo").gameObject;
		}
		fireParent = fire.transform.parent;
		fire.transform.parent = shootObject.transform;
		fire.transform.localPosition = Vector3.zero;
		Quaternion localRotation = default(Quaternion);
		// angle is used whole here as the z rotation in degrees.
		localRotation.eulerAngles = new Vector3(0f, 0f, guideAttr.angle);
		fire.transform.localRotation = localRotation;
		fire.SetActive(true);
		Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", KillEnemy);
	}

	private void KillEnemy(Agent target, AgentActionDeath deathInfo)
	{
		GuideActionMgr.Instance.DealPostAction(guideAttr);
		Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", KillEnemy);
		GuideMgr.Instance.on_Trigger_SubStep_Finish(guideAttr.guideStep, guideAttr.guideSubStep);
	}

	public override void FreeAction()
	{
		base.FreeAction();
		if (guideAttr.voice != null)
		{
			SoundMgr.Instance.StopGuideVoice();
		}
		Rocker.RockerEvent += PlayerControlsMobile.OnRockerEvent;
		Rocker.RockerEvent -= FireDectOnRockerEvent;
		Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", KillEnemy);
		// The effect goes back to the guide where it was found (and hides with it), not left to
		// be destroyed with the battle screen, so a second entry's kill step finds it again.
		fire.transform.parent = fireParent;
		if (guideAttr.maskType == 1)
		{
			shootObject.transform.parent = parent.transform;
		}
	}
}
