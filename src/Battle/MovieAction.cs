using UnityEngine;

/// <summary>
/// "cutscene" step (and any unknown action type): plays the cutscene view named by param under
/// the UI root; a tap on it ends the cutscene and the substep. A cutscene that cannot be loaded
/// ends the substep at once.
/// </summary>
public class MovieAction : GuideBaseAction
{
    private GameObject movie;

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
        Messenger.Broadcast("MSG_CUTSCENE_BEGIN");
        GameObject prefab = string.IsNullOrEmpty(param) ? null : Resources.Load(param) as GameObject;
        if (prefab == null)
        {
            MovieFinish();
            return;
        }
        movie = Object.Instantiate(prefab, GameObject.Find(UIManager.UIRootPath).transform);
        movie.SetActive(true);
        UIEventListener.Get(movie).onClick = OnMovieClick;
    }

    public override void FreeAction()
    {
        base.FreeAction();
        if (guideAttr.voice != null)
        {
            SoundMgr.Instance.StopGuideVoice();
        }
        DestroyMovie();
    }

    private void OnMovieClick(GameObject go)
    {
        DestroyMovie();
        MovieFinish();
    }

    private void MovieFinish()
    {
        Messenger.Broadcast("MSG_CUTSCENE_END");
        GuideActionMgr.Instance.DealPostAction(guideAttr);
        GuideMgr.Instance.on_Trigger_SubStep_Finish(guideAttr.guideStep, guideAttr.guideSubStep);
    }

    private void DestroyMovie()
    {
        if (movie != null)
        {
            Object.Destroy(movie);
            movie = null;
        }
    }
}
