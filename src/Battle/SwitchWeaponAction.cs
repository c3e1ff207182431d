/// <summary>
/// "switchweapon" / "welcome" step: puts the gun whose weapon id is param in the hero's hands
/// (no gun when param gives none), then ends the substep. The voice is left to play on.
/// </summary>
public class SwitchWeaponAction : GuideBaseAction
{
    public override void InitGuideAttr(GuideAttr attr)
    {
        guideAttr = attr;
    }

    public override void PerformAction(string param)
    {
        base.PerformAction(param);
        if (guideAttr.voice != null)
        {
            SoundMgr.Instance.PlayGuideClip(guideAttr.voice);
        }
        int gunID;
        if (int.TryParse(param, out gunID))
        {
            LevelSys.Instance.SwitchPlayerGun(gunID);
        }
        GuideActionMgr.Instance.DealPostAction(guideAttr);
        GuideMgr.Instance.on_Trigger_SubStep_Finish(guideAttr.guideStep, guideAttr.guideSubStep);
    }

    public override void FreeAction()
    {
        base.FreeAction();
    }
}
