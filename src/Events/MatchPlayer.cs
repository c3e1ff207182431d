/// <summary>
/// One entry of a match roster: the player or a bot, as MatchDataMgr builds it.
/// </summary>
public class MatchPlayer
{
    public string name = string.Empty;
    public int level;
    public bool isOwn;
    public string icon = string.Empty;
    public TeamType teamType;
    public int score;
    public int model_id;
    public int gun_id;
    public int hp;
    public int damage;
    public int ai_id;

    public MatchPlayer()
    {
    }

    /// <summary>
    /// A bot sent by the server; the icon is filled in later from the model id.
    /// </summary>
    public MatchPlayer(tf.AiData data, TeamType team)
    {
        name = data.name;
        level = data.level;
        score = data.score;
        model_id = data.model_id;
        gun_id = data.gun_id;
        hp = data.hp;
        damage = data.damage;
        ai_id = data.ai_id;
        teamType = team;
        isOwn = false;
    }
}
