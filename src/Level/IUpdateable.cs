/// <summary>
/// Something the game loop ticks once a frame (LevelSys).
/// </summary>
public interface IUpdateable
{
    void Update();
}
