/*
 * Runs guide steps. DealGuideAction frees the step in progress, announces the new one, applies its
 * layout and save flag, then builds and performs the optional pre-action and main action from
 * their type strings. Only the main action is kept, so the next step or FreeAction can free it.
 * The shown actions call DealPostAction when they finish.
 */
using LuaInterface;

public class GuideActionMgr
{
	public static GuideActionMgr Instance
	{
		get;
		private set;
	}

	private GuideBaseAction guideAction
	{
		get;
		set;
	}

	public GuideActionMgr()
	{
		// The most recently constructed manager becomes Instance.
		Instance = this;
	}

	public void FreeAction()
	{
		if (guideAction != null)
		{
			guideAction.FreeAction();
			guideAction = null;
		}
	}

	public void DealGuideAction(GuideAttr attr)
	{
		// Freeing first resumes AI and unhooks the previous step before the new action pauses AI
		// again.
		FreeAction();
		GM.UseDebug(delegate
		{
			Debugger.Log("引导步骤 开始--->" + attr.guideStep + "   " + attr.guideSubStep + "   ");
		});
		Messenger.Broadcast<int, int>("MSG_GUIDE_STR", attr.guideStep, attr.guideSubStep);
		// Camera steps skip the UI guide layout.
		if (!"camera".Equals(attr.actionType) && GuideMgr.Instance.uiGuide != null)
		{
			GuideMgr.Instance.uiGuide.dealGuideAttrLayout(attr);
		}
		if (attr.save == 1)
		{
			GuideRecordMgr.Instance.SetGuideStep(attr.guideStep);
			DataStatistics.StatisticsGuideChange(attr.guideStep);
		}
		string preActionType = attr.preActionType;
		if (preActionType != null && !preActionType.Equals(string.Empty))
		{
			// The pre-action is performed and then dropped; nothing here frees it later.
			GuideBaseAction guideBaseAction = CreateAction(preActionType);
			guideBaseAction.InitGuideAttr(attr);
			guideBaseAction.PerformAction(attr.preActionParam);
		}
		string actionType = attr.actionType;
		if (actionType != null && !actionType.Equals(string.Empty))
		{
			guideAction = CreateAction(actionType);
			guideAction.InitGuideAttr(attr);
			guideAction.PerformAction(attr.actionParam);
		}
	}

	public void DealPostAction(GuideAttr attr)
	{
		string postActionType = attr.postActionType;
		if (postActionType != null && !postActionType.Equals(string.Empty))
		{
			GuideBaseAction guideBaseAction = CreateAction(postActionType);
			guideBaseAction.InitGuideAttr(attr);
			guideBaseAction.PerformAction(attr.postActionParam);
		}
	}

	public GuideBaseAction CreateAction(string actionType)
	{
		GuideBaseAction result = null;
		// Unknown type strings fall back to MovieAction, and both switchweapon and welcome give
		// SwitchWeaponAction. A null type would throw, which the callers' null checks prevent.
		if (actionType.Equals("cutscene"))
		{
			result = new MovieAction();
		}
		else if (actionType.Equals("hideui"))
		{
			result = new HideUIAction();
		}
		else if (actionType.Equals("showui"))
		{
			result = new ShowUIAction();
		}
		else if (actionType.Equals("move"))
		{
			result = new MoveAction();
		}
		else if (actionType.Equals("rotate"))
		{
			result = new RotateAction();
		}
		else if (actionType.Equals("click"))
		{
			result = new ClickAction();
		}
		else if (actionType.Equals("aim"))
		{
			result = new AimShotAction();
		}
		else if (actionType.Equals("kill"))
		{
			result = new KillAction();
		}
		else if (actionType.Equals("camera"))
		{
			result = new CameraAction();
		}
		else if (actionType.Equals("enter"))
		{
			result = new EnterVehiclerAction();
		}
		else if (actionType.Equals("switchweapon"))
		{
			result = new SwitchWeaponAction();
		}
		else if (actionType.Equals("welcome"))
		{
			result = new SwitchWeaponAction();
		}
		else if (actionType.Equals("show"))
		{
			result = new LoadUIAction();
		}
		else
		{
			result = new MovieAction();
		}
		return result;
	}
}
