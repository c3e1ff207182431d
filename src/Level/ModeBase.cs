using System.Collections.Generic;

/// <summary>
/// A play mode: the list of components its level runs. Components are initialised in the order
/// they were added (a later one may look up an earlier one by its slot), updated each frame and
/// uninitialised in reverse order.
/// </summary>
public class ModeBase
{
    protected eLevelPlayMode m_mode;
    protected List<ModeCompBase> m_components = new List<ModeCompBase>();

    public ModeBase(eLevelPlayMode mode)
    {
        m_mode = mode;
    }

    public eLevelPlayMode Mode
    {
        get { return m_mode; }
    }

    public void AddComponent(ModeCompBase comp)
    {
        m_components.Add(comp);
    }

    public virtual void Initialize()
    {
        for (int i = 0; i < m_components.Count; i++)
        {
            m_components[i].Initialize();
        }
        // Every mode plays on the battle screen; it is opened once the components are set up.
        BattleMgr.Ins.Init();
    }

    public virtual void UnInitialize()
    {
        for (int i = m_components.Count - 1; i >= 0; i--)
        {
            m_components[i].Uninitialize();
        }
        m_components.Clear();
        BattleMgr.Ins.Exit();
        // The clearance paused the AI; the next level's enemies start awake.
        AISystem.Instance.ResumeAllAI();
    }

    public void UpdateComponents()
    {
        for (int i = 0; i < m_components.Count; i++)
        {
            m_components[i].Update();
        }
    }

    public ModeCompBase GetComponent(ModeComponentType type)
    {
        for (int i = 0; i < m_components.Count; i++)
        {
            if (m_components[i].ComponentType == type)
            {
                return m_components[i];
            }
        }
        return null;
    }

    public T GetComponent<T>(ModeComponentType type) where T : ModeCompBase
    {
        for (int i = 0; i < m_components.Count; i++)
        {
            if (m_components[i].ComponentType == type && m_components[i] is T)
            {
                return (T)m_components[i];
            }
        }
        return null;
    }
}
