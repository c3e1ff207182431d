/*
 * Decides whether a level mode is unlocked. A GM override unlocks every mode; otherwise the mode's
 * configured unlock level must have been cleared.
 */
using UnityEngine;

public class LevelTypeMgr
{
	public LevelTypeMgr()
	{
	}

	/// <summary>
	/// 模式是否解锁
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public static bool IsModeUnLock(LevelType type, bool needTip)
	{
        if (GM.Instance.IsUnlockAllMode())
        {
            return true;
        }

        // An unlockLevelID of -1 skips both checks below and returns false. Otherwise, a level
        // that has not been cleared returns false and, when needTip is set, shows a tip naming
        // that level.
        int unLockid = DataCenter.Instance.ModeRuleDB[(int)type].unlockLevelID;
        //已经通关
        if (unLockid != -1 && LevelPatternMgr.Instance.IslevelSuccess(unLockid))
        {
            return true;
        }

        if(unLockid != -1)
        {
            LevelAttr attr = DataCenter.Instance.LevelAttrDB[unLockid];
            if (needTip)
            {
                TipMgr.Instance.setTipInfo("通关" + attr.name + "解锁");
            }
            return false;
        }
        return false;
	}
}
