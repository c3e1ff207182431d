using System.Collections.Generic;

/// <summary>
/// Roster of a weapon-master match: the player first, then bots made from the robot rows of
/// PVPMate that fit the player's level. MatchDataMgr keeps it as the match's list, which the
/// battle fights, and the matching screen shows it as actors.
/// </summary>
public class MasterActorMgr
{
    static MasterActorMgr instance;
    public static MasterActorMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MasterActorMgr();
            }
            return instance;
        }
    }

    public int actorCount = 10;

    /// <summary>
    /// A new roster: every fighter of no team, each against all, as in a melee.
    /// </summary>
    public List<MatchPlayer> CreateMatchPlayers()
    {
        List<MatchPlayer> list = new List<MatchPlayer>();
        PlayerAttr hero = RoleMgr.Instance.GetEquipRole().GetPlayerConfigAttr();
        MatchPlayer own = new MatchPlayer();
        own.name = UserMgr.Instance.GetNickName();
        own.level = ExpLevelMgr.Instance.GetLevel();
        own.isOwn = true;
        own.icon = hero.pic_pvp;
        own.teamType = TeamType.None;
        own.model_id = hero.heroModel;
        list.Add(own);

        List<PVPMate> mates = DataCenter.Instance.PVPMateDB.GetAllList();
        int count = mates.Count < 40 ? mates.Count : 40;
        PVPMate mate = mates[count - 1];
        for (int i = 0; i < count; i++)
        {
            if (own.level >= mates[i].lvDowm && own.level < mates[i].lvUp)
            {
                mate = mates[i];
                break;
            }
        }

        for (int i = 1; i < actorCount; i++)
        {
            // Each fighter under a name of his own.
            MatchPlayer bot;
            do
            {
                bot = MatchDataMgr.Instance.CreateEnemy(mate);
            } while (list.Exists(p => p.name == bot.name));
            bot.teamType = TeamType.None;
            list.Add(bot);
        }
        return list;
    }

    /// <summary>
    /// The match's list as the matching screen shows it.
    /// </summary>
    public List<MasterActor> ActorProperly()
    {
        List<MasterActor> list = new List<MasterActor>();
        int playerLevel = ExpLevelMgr.Instance.GetLevel();
        foreach (MatchPlayer player in MatchDataMgr.Instance.GetMatchDataList())
        {
            MasterActor actor = new MasterActor();
            actor.name = player.name;
            actor.levelFactor = playerLevel > 0 ? (float)player.level / playerLevel : 1f;
            actor.modelID = player.model_id;
            list.Add(actor);
        }
        return list;
    }
}
