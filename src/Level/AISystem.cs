/// <summary>
/// Pauses and resumes all enemy AI. A flag, not a counter: one Resume undoes any number of Pauses.
/// </summary>
public class AISystem
{
    private static AISystem s_instance;

    public static AISystem Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new AISystem();
            }
            return s_instance;
        }
    }

    public bool IsPaused { get; private set; }

    public void PauseAllAI()
    {
        IsPaused = true;
    }

    public void ResumeAllAI()
    {
        IsPaused = false;
    }
}
