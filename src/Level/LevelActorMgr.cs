using System.Collections.Generic;

/// <summary>
/// Actors of the running level by id (the hero is added with id 0).
/// </summary>
public class LevelActorMgr
{
    private static LevelActorMgr s_instance;

    public static LevelActorMgr Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new LevelActorMgr();
            }
            return s_instance;
        }
    }

    private Dictionary<ulong, Agent> m_actors = new Dictionary<ulong, Agent>();

    public void AddActor(Agent actor, int id)
    {
        m_actors[(ulong)id] = actor;
    }

    public Agent GetActor(ulong id)
    {
        Agent actor;
        m_actors.TryGetValue(id, out actor);
        return actor;
    }

    public void RemoveAllActor()
    {
        m_actors.Clear();
    }
}
