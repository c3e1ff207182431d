/// <summary>
/// One component of a play mode (clearance, enemy manager, drops, ...). The mode initialises,
/// updates and uninitialises its components in the order it added them; a component names its
/// slot by setting m_type in Initialize.
/// </summary>
public class ModeCompBase
{
    protected ModeComponentType m_type = ModeComponentType.COMP_NONE;

    public ModeCompBase()
    {
    }

    public ModeComponentType ComponentType
    {
        get { return m_type; }
    }

    public virtual void Initialize()
    {
    }

    public virtual void Uninitialize()
    {
    }

    public virtual void Update()
    {
    }
}
