using System.Collections.Generic;

/// <summary>
/// Roster of a weapon-master match for the matching screen: the player first, then bots made from
/// the robot rows of PVPMate that fit the player's level.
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

    public List<MasterActor> ActorProperly()
    {
        List<MasterActor> list = new List<MasterActor>();
        int playerLevel = ExpLevelMgr.Instance.GetLevel();

        MasterActor own = new MasterActor();
        own.name = UserMgr.Instance.GetNickName();
        own.levelFactor = 1f;
        own.modelID = RoleMgr.Instance.GetEquipRole().GetPlayerConfigAttr().heroModel;
        list.Add(own);

        List<PVPMate> mates = DataCenter.Instance.PVPMateDB.GetAllList();
        int count = mates.Count < 40 ? mates.Count : 40;
        PVPMate mate = mates[count - 1];
        for (int i = 0; i < count; i++)
        {
            if (playerLevel >= mates[i].lvDowm && playerLevel < mates[i].lvUp)
            {
                mate = mates[i];
                break;
            }
        }

        for (int i = 1; i < actorCount; i++)
        {
            MatchPlayer bot = MatchDataMgr.Instance.CreateEnemy(mate);
            MasterActor actor = new MasterActor();
            actor.name = bot.name;
            actor.levelFactor = playerLevel > 0 ? (float)bot.level / playerLevel : 1f;
            actor.modelID = bot.model_id;
            list.Add(actor);
        }
        return list;
    }
}
