/// <summary>
/// Base for guide steps: PerformAction pauses all AI and FreeAction resumes it; shown overrides
/// call base first.
/// </summary>
public class GuideBaseAction
{
	public GuideAttr guideAttr;

	public virtual void PerformAction(string param)
	{
		AISystem.Instance.PauseAllAI();
	}

	public virtual void FreeAction()
	{
		AISystem.Instance.ResumeAllAI();
	}

	public virtual void InitGuideAttr(GuideAttr attr)
	{
	}
}
