/*
 * Holds the setup of one match in a lazily created singleton: the chosen mode and level, the
 * stored athletics record for that mode, the latest rank data from the server, and the roster of
 * MatchPlayer entries. EnterMatchRoom sets the mode and level, then builds the roster. Robot and
 * Escape build it from PVPMate rows using weighted random guns and models. Master takes it from
 * MasterActorMgr. The ranked modes send a match request, and OnMatchRes turns the reply into the
 * roster. In the local and network paths the player's own entry ends up at index 0. Score and
 * result updates go to the record that the last SetMatchType call picked.
 */
using System;
using System.Collections.Generic;
using static Net.HttpHelper;

public class MatchDataMgr
{
    public enum MatchType
    {
        Robot,//单机
        PVP,//pvp
        Melee,//乱斗
        GunKing,//枪王
        Master,//大师
        Escape,//逃亡
    }

    /// <summary>
    /// Created on the first read of Instance and kept for the rest of the run.
    /// </summary>
    static MatchDataMgr instance;
    public uint ServerTime;
    /// <summary>
    /// Stays null until SetNetData receives a list, and GetNetOwnerRankInfo returns null while it
    /// is null.
    /// </summary>
    List<tf.CSQueryMyRankRes.MyRankInfo> netOwnerInfoList;
    tf.CSQueryRankRes netRankBoard;
    /// <summary>
    /// Each build makes a new list and assigns it here, so a caller holding the old list does not
    /// see the new roster; it stays null until the first build.
    /// </summary>
    List<MatchPlayer> matchPlayerList;
    MatchType selectMatchType;
    int selectLevelID;
    /// <summary>
    /// Set by EnterMatchRoom. Local modes call it before GenerateData returns; ranked modes call it
    /// later from OnMatchRes.
    /// </summary>
    Action GenerateFinish;

    /// <summary>
    /// Loaded once in the constructor; each SetMatchType call picks one mode's record from it.
    /// </summary>
    StorageAthleticsModel athleticsModel;
    int goodRobotCount;//好人机器人个数
    int badRobotCount;//坏人机器人个数
    public int GunkingWin;
    public int GunkingFaile;
    public bool isEnroll;
    int defaultAIGunID = 1101001;//默认设置一把手枪是很不好的策略，先赋值成一个通用枪（比如兵工厂更新过一次，从通用配置表里查找的时候没查到枪，就等于没有枪，角色就打不到人）
    int defaultGoodModelID = 200000;//这里给的id都是通用的
    int defaultBadModelID = 200004;
    /// <summary>
    /// Name pool for robots. ReadyParticipant shuffles this same array in place through a local
    /// alias, so its order changes from match to match.
    /// </summary>
    string[] robotName = new string[] {"我投降别杀我","冲啊二狗子","还有个活的","别跑了兄弟","转角遇子弹",
                                "一炮射死你","超级无敌小学生","超级无敌初中生","超级无敌高中生","怛奕", "在囯", "华桐", "坤能", "果俨", "付潘", "海言", "贯与", "秋简", "明祯", "甸嗣", "用凯", "琪洳", "冬旃",
                                "小麟", "曦坤", "沉森", "沁金", "文平", "烁亭", "晞汶", "叮桥", "睿逸", "肇汐", "祺敏", "念依", "昕沁", "诚轩", "旻鹏", "自岑",
                                "彦慧", "仲修", "慈昱", "允红", "梓驿", "青峰", "宪允" };

    int createRobotCount = 9;//如果是9，就会把最初的10个机器人随机出现其中9个，角色设置采用顺序，并不打乱
    /// <summary>
    /// Filled by SetRobotData or SetEscapeData, and read by ReadyParticipant to choose robot stats.
    /// </summary>
    List<PVPMate> m_mateList = new List<PVPMate>();
    public MatchDataMgr()
    {
        athleticsModel = LocalStorageMgr.Instance.GetLocalData<StorageAthleticsModel>(GoodsFactory.Types.TFire_Athletics);
    }

    public static MatchDataMgr Instance
    {
        get { if (instance == null) { instance = new MatchDataMgr(); } return instance; }
    }

    /// <summary>
    /// Chosen by SetMatchType. SetLocalData, SetScore and AddOwnerData dereference it, so a mode
    /// with a stored record has to be selected before they run.
    /// </summary>
    public StorageAthleticsData saveMatchData
    {
        get;
        private set;
    }

    public tf.CSQueryScuffleBoxRes ScuffleBoxRes
    {
        get;private set;
    }
    public tf.CSGetDoubletapRecordRes GunKingRes
    {
        get;private set;
    }
    /// <summary>
    /// Only rank_type 1 touches local data. The stored ScoreMode best score and score are raised to
    /// the server's score when the server's is higher, never lowered, and a raise also reports the
    /// grade reached.
    /// </summary>
    public void SetNetBoard(tf.CSQueryRankRes res)
    {
        // The board is kept for every rank type, so GetNetBoardData returns it even when the
        // switch below does nothing.
        netRankBoard = res;
        switch (res.rank_type)
        {
            case (int)tf.EnmRankType.EnmRankPvp:
                StorageAthleticsData localData = athleticsModel.GetLocalData(StorageAthleticsModel.AthleticsMode.ScoreMode);
                if (localData != null)
                {
                    if (localData.HistoryHighestScore < res.my_rank.score)
                    {
                        localData.HistoryHighestScore = res.my_rank.score;
                        localData.Score = res.my_rank.score;
                        localData.Save();
                        CheckPVPGradTask(res.my_rank.score);
                    }
                }
                break;
            default:
                break;
        }
    }
    public tf.CSQueryRankRes GetNetBoardData()
    {
        return netRankBoard;
    }
    public void SetNetScuffleBox(tf.CSQueryScuffleBoxRes res)
    {
        ScuffleBoxRes = res;
    }

    public void SetNetData(List<tf.CSQueryMyRankRes.MyRankInfo> list)
    {
        netOwnerInfoList = list;
    }


    public void SetNetData(tf.CSGetDoubletapRecordRes res)
    {
        GunKingRes = res;
    }
    /// <summary>
    /// Linear search that returns the first entry whose rank_type matches. It returns null when
    /// nothing matches or no list has been set.
    /// </summary>
    public tf.CSQueryMyRankRes.MyRankInfo GetNetOwnerRankInfo(tf.EnmRankType type)
    {
        if (netOwnerInfoList != null)
        {
            for (int i = 0; i < netOwnerInfoList.Count; i++)
            {
                if (netOwnerInfoList[i].rank_type == (int)type)
                {
                    return netOwnerInfoList[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Each call counts one battle, plus one victory or one defeat. For example, a win with 3 kills
    /// and no MVP adds 3 kills, 1 victory and 1 battle.
    /// </summary>
    public void SetLocalData(int totalKill,bool mvp,bool win)
    {
        StorageAthleticsData data = saveMatchData;
        data.TotalKill += totalKill;
        data.TotalMVP += mvp ? 1 : 0;
        data.TotalVictory += win ? 1 : 0;
        data.TotalDefeat += win ? 0 : 1;
        data.TotalBattle += 1;
        saveMatchData.Save();
    }

    /// <summary>
    /// Overwrites the stored score even when the new value is lower, unlike the best score, which
    /// only rises.
    /// </summary>
    public void SetScore(int totalScore)
    {
        saveMatchData.Score = totalScore;
        saveMatchData.Save();
    }

    /// <summary>
    /// 比赛类型选择
    /// </summary>
    /// <param name="matchType"></param>
    public void SetMatchType(MatchType matchType)
    {
        // Master has no case below, so saveMatchData keeps the record chosen by the previous call.
        selectMatchType = matchType;
        switch (matchType)
        {
            case MatchType.Robot:
                saveMatchData = athleticsModel.GetLocalData(StorageAthleticsModel.AthleticsMode.TeamMode);
                break;
            case MatchType.PVP:
                saveMatchData = athleticsModel.GetLocalData(StorageAthleticsModel.AthleticsMode.ScoreMode);
                break;
            case MatchType.Melee:
                saveMatchData = athleticsModel.GetLocalData(StorageAthleticsModel.AthleticsMode.MeleeMode);
                break;
            case MatchType.GunKing:
                saveMatchData = athleticsModel.GetLocalData(StorageAthleticsModel.AthleticsMode.GunKing);
                break;
            case MatchType.Escape:
                saveMatchData = athleticsModel.GetLocalData(StorageAthleticsModel.AthleticsMode.Escape);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only the best score changes here; Score itself is set through SetScore. The grade check runs
    /// only when the best score goes up, whatever mode is selected.
    /// </summary>
    public void SetCurMatchDataHighestScore(int TotalScore)
    {
        if (saveMatchData != null)
        {
            if (saveMatchData.HistoryHighestScore < TotalScore)
            {
                saveMatchData.HistoryHighestScore = TotalScore;
                saveMatchData.Save();
                CheckPVPGradTask(TotalScore);
            }
        }
    }

    /// <summary>
    /// Reports one grade: the first row, scanning from the end, whose pointDown the score reaches.
    /// If the rows are ordered from low to high, that is the highest grade reached. With pointDown
    /// values 0, 1000 and 2000 and a score of 1500, the row at 2000 fails, the row at 1000 matches,
    /// and its id is reported. If no row matches, nothing is reported.
    /// </summary>
    private void CheckPVPGradTask(int totalScore)
    {
        List<PVPGrad> listPVPGrad = DataCenter.Instance.PVPGradDB.GetAllList();
        if (listPVPGrad != null && listPVPGrad.Count > 0)
        {
            for (int i = listPVPGrad.Count - 1; i >= 0; i--)
            {
                if (totalScore >= listPVPGrad[i].pointDown)
                {
                    //升段
                    TaskMgr.Instance.On_Up_Dan_Grading(listPVPGrad[i].id);
                    break;
                }
            }
        }
    }

    public void SetLevelID(int levelID)
    {
        selectLevelID = levelID;
    }

    /// <summary>
    /// Robot and Escape build the list locally and call GenerateFinish before returning. The ranked
    /// modes only send a request, and GenerateFinish fires later from OnMatchRes. Master takes
    /// MasterActorMgr's roster and calls it at once.
    /// </summary>
    void GenerateData()
    {
        switch (selectMatchType)
        {
            case MatchType.Robot:
                matchPlayerList = new List<MatchPlayer>();
                SetRobotData();
                EnterRobotMatch();
                if (GenerateFinish != null)
                {
                    GenerateFinish();
                }
                break;
            case MatchType.PVP:
                // The listener is registered before the request goes out so the reply cannot be
                // missed; OnMatchRes removes it. The values 1, 2 and 3 passed below line up with
                // the match_type cases that OnMatchRes handles.
                HH.AddListener(tf.CSCmdType.CS_MATCH_RES, OnMatchRes);
                RequestMatch(1);
                break;
            case MatchType.Melee:
                HH.AddListener(tf.CSCmdType.CS_MATCH_RES, OnMatchRes);
                RequestMatch(2);
                break;
            case MatchType.GunKing:
                HH.AddListener(tf.CSCmdType.CS_MATCH_RES, OnMatchRes);
                RequestMatch(3);
                break;
            case MatchType.Master:
                matchPlayerList = MasterActorMgr.Instance.CreateMatchPlayers();
                if (GenerateFinish != null)
                {
                    GenerateFinish();
                }
                break;
            case MatchType.Escape:
                matchPlayerList = new List<MatchPlayer>();
                SetEscapeData();
                EnterRobotMatch();
                if (GenerateFinish != null)
                {
                    GenerateFinish();
                }
                break;
            default:
                break;
        }
        
    }

    public int GetLevelID()
    {
        return selectLevelID;
    }

    /// <summary>
    /// Sorts the stored list in place by team and returns that same list. List.Sort is not stable,
    /// so players on the same team can change order.
    /// </summary>
    public List<MatchPlayer> GetMatchDataListByPVP()
    {
        matchPlayerList.Sort(delegate(MatchPlayer left, MatchPlayer right)
        {
            return left.teamType.CompareTo(right.teamType);
        });

        return matchPlayerList;
    }
    public List<MatchPlayer> GetMatchDataList()
    {
        return matchPlayerList;
    }

    public MatchType GetMatchType()
    {
        return selectMatchType;
    }

    /// <summary>
    /// 是否是服务器参战
    /// </summary>
    /// <returns></returns>
    public bool IsServerMode()
    {
        // These three modes build their roster on the client; all other modes go through the
        // server.
        if (selectMatchType == MatchType.Robot || selectMatchType == MatchType.Master || selectMatchType == MatchType.Escape)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 进入比赛房间
    /// </summary>
    /// <param name="matchType"></param>
    /// <param name="levelID"></param>
    /// <param name="onFinish"></param>
    public void EnterMatchRoom(MatchType matchType, int levelID, Action onFinish)
    {
        // The callback is stored first because the local modes call it from inside GenerateData.
        // The mode has to be set before GenerateData branches on it and before AddOwnerData reads
        // saveMatchData.
        GenerateFinish = onFinish;
        SetMatchType(matchType);
        SetLevelID(levelID);
        GenerateData();
    }

    #region 网络匹配
    void RequestMatch(int matchType)
    {
        tf.CSMatchReq req = new tf.CSMatchReq();
        req.match_type = matchType;
        // Attack is the fire power of the equipped gun of type Regula.
        req.role_attack = GunMgr.Instance.GetEquipGunByType(GunMgr.GunType.Regula).curAttr.firePower;
        PlayerAttr heroAttr = RoleMgr.Instance.GetEquipRole().GetPlayerConfigAttr();
        // HP is base HP, plus hpExtra for each level above 1, plus equipment HP. For example, base
        // 100, hpExtra 10, level 5 and equipment 20 give 100 + 4*10 + 20 = 160.
        req.role_hp = heroAttr.heroHp + (ExpLevelMgr.Instance.GetLevel() - 1) * heroAttr.hpExtra + EquipDataMgr.Instance.GetExtraHp();
        req.role_level = ExpLevelMgr.Instance.GetLevel();
        HH.SendMsg(tf.CSCmdType.CS_MATCH_REQ, req);
    }

    /// <summary>
    /// Any reply ends the wait. An error code shows a tip, and it or a null message or body returns
    /// without running the finish callback.
    /// </summary>
    void OnMatchRes(Net.Message msg)
    {
        if (msg != null)
        {
            tf.CSMatchRes res = msg.Body<tf.CSMatchRes>();
            if (res != null && res.RetCode == 0)
            {
                int listupperBound = 0;
                switch (res.match_type)
                {
                    case 1:
                        // The extra slot of capacity is for the player's own entry, which is
                        // inserted after the AI entries.
                        matchPlayerList = new List<MatchPlayer>(res.police_ai_data_list.Count + res.bandit_ai_data_list.Count + 1);
                        listupperBound = res.police_ai_data_list.Count;
                        for (int i = 0; i < listupperBound; i++)
                        {
                            MatchPlayer item = new MatchPlayer(res.police_ai_data_list[i], TeamType.Good);
                            FixMissingGunAndModel(item, defaultAIGunID, defaultGoodModelID);
                            matchPlayerList.Add(item);
                        }

                        listupperBound = res.bandit_ai_data_list.Count;
                        for (int i = 0; i < listupperBound; i++)
                        {
                            MatchPlayer item = new MatchPlayer(res.bandit_ai_data_list[i], TeamType.Bad);
                            FixMissingGunAndModel(item, defaultAIGunID, defaultBadModelID);
                            matchPlayerList.Add(item);
                        }

                        // Inserting at 0 after the AI entries puts the player first. Camp 1 puts
                        // the player with the police side, and any other camp value puts the
                        // player with the bandits.
                        matchPlayerList.Insert(0, AddOwnerData(res.role_camp == 1 ? TeamType.Good : TeamType.Bad));

                        break;
                    case 2:
                        matchPlayerList = new List<MatchPlayer>(res.police_ai_data_list.Count + res.bandit_ai_data_list.Count + 1);
                        listupperBound = res.police_ai_data_list.Count;
                        for (int i = 0; i < listupperBound; i++)
                        {
                            // In this case every entrant, the player included, gets TeamType.None.
                            // Police entries fall back to the default bad model and bandit entries
                            // to the default good model.
                            MatchPlayer item = new MatchPlayer(res.police_ai_data_list[i], TeamType.None);
                            FixMissingGunAndModel(item, defaultAIGunID, defaultBadModelID);
                            matchPlayerList.Add(item);
                        }
                        listupperBound = res.bandit_ai_data_list.Count;
                        for (int i = 0; i < listupperBound; i++)
                        {
                            MatchPlayer item = new MatchPlayer(res.bandit_ai_data_list[i], TeamType.None);
                            FixMissingGunAndModel(item, defaultAIGunID, defaultGoodModelID);
                            matchPlayerList.Add(item);
                        }

                        matchPlayerList.Insert(0, AddOwnerData(TeamType.None));

                        break;
                    case 3:
                        // Only the general list is used here, and the player is added at index 0
                        // in the same way as the other cases.
                        matchPlayerList = new List<MatchPlayer>(res.general_ai_data_list.Count);
                        listupperBound = res.general_ai_data_list.Count;
                        for (int i = 0; i < listupperBound; i++)
                        {
                            MatchPlayer item = new MatchPlayer(res.general_ai_data_list[i], TeamType.None);
                            FixMissingGunAndModel(item, defaultAIGunID, defaultBadModelID);
                            matchPlayerList.Add(item);
                        }
                        matchPlayerList.Insert(0, AddOwnerData(TeamType.None));
                        break;
                    default:
                        break;
                }
            }
            else
            {
                if (res != null)
                {
                    TipMgr.Instance.SetNetTipInfo(res.RetCode);
                }
                HH.RemoveListener(tf.CSCmdType.CS_MATCH_RES, OnMatchRes);
                return;
            }
        }
        // Reached after a successful reply and when msg is null. A successful reply with a
        // match_type outside 1 to 3 leaves the roster unchanged but still runs the callback.
        HH.RemoveListener(tf.CSCmdType.CS_MATCH_RES, OnMatchRes);
        if (msg != null && GenerateFinish != null)
        {
            GenerateFinish();
        }
    }

    /// <summary>
    /// Builds the local player's entry from the current nickname, level, equipped role and the
    /// stored score of the selected mode. No gun_id is set here, and FixMissingGunAndModel skips
    /// entries marked isOwn.
    /// </summary>
    MatchPlayer AddOwnerData(TeamType teamType)
    {
        MatchPlayer owner = new MatchPlayer();
        owner.name = UserMgr.Instance.GetNickName();
        owner.level = ExpLevelMgr.Instance.heroLevel;
        owner.isOwn = true;
        owner.icon = RoleMgr.Instance.GetEquipRole().GetPlayerConfigAttr().pic_pvp;
        owner.teamType = teamType;
        owner.score = Instance.saveMatchData.Score;
        owner.model_id = RoleMgr.Instance.GetEquipRole().GetPlayerConfigAttr().heroModel;
        return owner;
    }

    /// <summary>
    /// For AI entries, an id that its table does not return gets the given default. The icon is
    /// then always reloaded from ModelResDB for the final model id, so the default model ids need
    /// rows there as well.
    /// </summary>
    void FixMissingGunAndModel(MatchPlayer matchData, int defaultGunID, int defaultModelID)
    {
        //对枪具和形象资源进行缺失验证          因为删除或者其他原因，有可能表里没有这个枪具的info
        if (!matchData.isOwn)
        {
            if (DataCenter.Instance.WeaponDataEnemyDB[matchData.gun_id] == null)
            {
                matchData.gun_id = defaultGunID;
            }
            if (DataCenter.Instance.EnemyAttrDB[matchData.model_id] == null)
            {
                matchData.model_id = defaultModelID;
            }
            matchData.icon = DataCenter.Instance.ModelResDB[matchData.model_id].pic_pvp;
        }
    }
    #endregion

    #region 自定义匹配

    /// <summary>
    /// UnityEngine.Random.Range with int arguments excludes the maximum, so each +1 makes the
    /// table's upper limit reachable. For example, pointDownAi 100 and pointUpAi 200 give a score
    /// from 100 to 200. aiId is a comma list; one entry is picked at random, and an entry that does
    /// not parse leaves ai_id at 0.
    /// </summary>
    public MatchPlayer CreateRobot(PVPMate mate,TeamType teamType)
    {
        MatchPlayer robot = new MatchPlayer();
        robot.score = UnityEngine.Random.Range(mate.pointDownAi, mate.pointUpAi+1);
        robot.hp = UnityEngine.Random.Range(mate.hpDown, mate.hpUp + 1);
        robot.damage = UnityEngine.Random.Range(mate.damageDowm, mate.damageUp + 1);
        robot.level = UnityEngine.Random.Range(mate.lvDowm, mate.lvUp + 1);
        string[] ids = mate.aiId.Split(',');
        int.TryParse(ids[UnityEngine.Random.Range(0, ids.Length)], out robot.ai_id);
        robot.teamType = teamType;
        robot.isOwn = false;
        return robot;
    }

    /// <summary>
    /// Always makes a bandit. Its name is drawn independently from the pool, so two enemies can
    /// share a name.
    /// </summary>
    public MatchPlayer CreateEnemy(PVPMate mate)
    {
        MatchPlayer robot = CreateRobot(mate,TeamType.Bad);
        robot.name = UIHelper.Random(robotName);
        string[] temp = mate.gun.Split(',');
        int[] gunIds = new int[temp.Length];
        int[] gunWeights = new int[temp.Length];
        SplitTwoArray(temp, ref gunIds, ref gunWeights);
        robot.gun_id = gunIds[GetIndexByWeight(gunWeights)];

        string[] roles = mate.roleBandit.Split(',');
        int[] banditModelIds = new int[roles.Length];
        int[] banditModelWeights = new int[roles.Length];
        SplitTwoArray(roles, ref banditModelIds, ref banditModelWeights);
        robot.model_id = banditModelIds[GetIndexByWeight(banditModelWeights)];

        FixMissingGunAndModel(robot, defaultAIGunID, defaultBadModelID);

        return robot;
    }

    public void SetRobotData()
    {
        m_mateList = new List<PVPMate>();
        // Takes rows 0 to 39 of the table; GetRange throws if the table has fewer than 40 rows.
        m_mateList = DataCenter.Instance.PVPMateDB.GetAllList().GetRange(0, 40);
    }

    public void SetEscapeData()
    {
        m_mateList = new List<PVPMate>();
        // Takes rows 40 to 79, so the table needs at least 80 rows.
        m_mateList = DataCenter.Instance.PVPMateDB.GetAllList().GetRange(40, 40);
    }

    /// <summary>
    /// Adds createRobotCount robots to matchPlayerList, with stats taken from rows near the row
    /// that fits the player's level, and then puts the player at index 0. The caller has to create
    /// matchPlayerList first.
    /// </summary>
    void ReadyParticipant()
    {
        List<PVPMate> copyList = m_mateList;
        //生成随机数组 主要是随机一些角色队伍
        MatchPlayer robot; 
        PVPMate mate;
        string[] nameArray = robotName;
        // Five good and five bad slots. Robots take slots 0 to 8 and the player takes slot 9, so
        // with nine robots each side ends up with five.
        TeamType[] teamArray = new TeamType[10];
        for (int i = 0; i < teamArray.Length; i++)
        {
            if (i < 5)
            {
                teamArray[i] = TeamType.Good;
            }
            else
            {
                teamArray[i] = TeamType.Bad;
            }
        }
        // Forty rounds of swaps. Name slot i % 9 is swapped with a random slot anywhere in the
        // pool, so the first nine names become a random pick. Each of the ten team slots is
        // swapped four times with a random slot.
        for (int i = 0; i < 40; i++)
        {
            int index = UnityEngine.Random.Range(0, robotName.Length);
            int curIndex = i % createRobotCount;
            string temp = nameArray[curIndex];
            nameArray[curIndex] = nameArray[index];
            nameArray[index] = temp;
            index = UnityEngine.Random.Range(0, teamArray.Length);
            curIndex = i % 10;
            TeamType teamTemp = teamArray[curIndex];
            teamArray[curIndex] = teamArray[index];
            teamArray[index] = teamTemp;
        }

        int curLevel = ExpLevelMgr.Instance.GetLevel();
        // Picks the first row where lvDowm <= level < lvUp. If no row matches, the last row is used.
        int indexMate = copyList.Count - 1;
        for (int i = 0; i < copyList.Count; i++)
        {
            if (curLevel >= copyList[i].lvDowm && curLevel < copyList[i].lvUp)
            { 
                indexMate = i;
                break;
            }
        }

        // Each robot draws its own row, so the nine robots can have stats from up to five
        // neighbouring rows.
        for (int i = 0; i < createRobotCount; i++)
        {
            // The offset is -2 to 2 (the upper bound is exclusive). A negative index is
            // mirrored, so row 0 - 2 becomes 2, and anything past the end becomes the last row.
            int curIndex = indexMate + UnityEngine.Random.Range(-2, 3);
            curIndex = curIndex >= 0 ? curIndex : UnityEngine.Mathf.Abs(curIndex);
            curIndex = curIndex < copyList.Count ? curIndex : copyList.Count - 1;
            mate = copyList[curIndex];
            robot = CreateRobot(mate, teamArray[i]);
            robot.name = nameArray[i];
            string[] temp = mate.gun.Split(',');
            int[] gunIds = new int[temp.Length];
            int[] gunWeights = new int[temp.Length];
            SplitTwoArray(temp, ref gunIds, ref gunWeights);
            robot.gun_id = gunIds[GetIndexByWeight(gunWeights)];

            // Police robots use the rolePolice model list and bandit robots use the roleBandit
            // list, each with its own default model.
            if (robot.teamType == TeamType.Good)
            {
                temp = mate.rolePolice.Split(',');

                int[] policeModelIds = new int[temp.Length];
                int[] policeModelWeights = new int[temp.Length];
                SplitTwoArray(temp, ref policeModelIds, ref policeModelWeights);
                robot.model_id = policeModelIds[GetIndexByWeight(policeModelWeights)];

                FixMissingGunAndModel(robot, defaultAIGunID, defaultGoodModelID);

            }
            else
            {
                temp = mate.roleBandit.Split(',');
                int[] banditModelIds = new int[temp.Length];
                int[] banditModelWeights = new int[temp.Length];
                SplitTwoArray(temp, ref banditModelIds, ref banditModelWeights);
                robot.model_id = banditModelIds[GetIndexByWeight(banditModelWeights)];

                FixMissingGunAndModel(robot, defaultAIGunID, defaultBadModelID);
            }
            matchPlayerList.Add(robot);
        }

        // The robots are sorted by team before the player is inserted, so the player stays at
        // index 0 and is not moved by the sort.
        GetMatchDataListByPVP();

        matchPlayerList.Insert(0, AddOwnerData(teamArray[9]));
    }
    /// <summary>
    /// 自定义匹配选取的生成方案是 根据分数范围来访问  策划暂时采用另一套方案 因此废弃
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private MatchPlayer TestCreateRobot(TeamType type)
    {
        // integralIndex is always 0, so this picks the first row whose pointDowm to pointUp range
        // contains 0, or the last row if none does. It then flips a coin between a police model
        // with robotName[0] and a bandit model with robotName[1].
        List<PVPMate> copyList = DataCenter.Instance.PVPMateDB.GetAllList();
        int integralIndex = 0;
        PVPMate mate = copyList[copyList.Count - 1];
        for (int i = 0; i < copyList.Count; i++)
        {
            if (integralIndex >= copyList[i].pointDowm && integralIndex <= copyList[i].pointUp)
            {
                mate = copyList[i];
                break;
            }
        }

        string[] temp = mate.gun.Split(',');
        int[] gunIds = new int[temp.Length];
        int[] gunWeights = new int[temp.Length];
        SplitTwoArray(temp, ref gunIds, ref gunWeights);

        temp = mate.rolePolice.Split(',');

        int[] policeModelIds = new int[temp.Length];
        int[] policeModelWeights = new int[temp.Length];
        SplitTwoArray(temp, ref policeModelIds, ref policeModelWeights);

        temp = mate.roleBandit.Split(',');
        int[] banditModelIds = new int[temp.Length];
        int[] banditModelWeights = new int[temp.Length];
        SplitTwoArray(temp, ref banditModelIds, ref banditModelWeights);

        MatchPlayer robot = CreateRobot(mate, type);
        robot.gun_id = gunIds[GetIndexByWeight(gunWeights)];

        if (UnityEngine.Random.Range(0f, 1f) <= 0.5f)
        {
            robot.model_id = policeModelIds[GetIndexByWeight(policeModelWeights)];
            FixMissingGunAndModel(robot, defaultAIGunID, defaultGoodModelID);
            robot.name = robotName[0];
        }
        else
        {
            robot.model_id = banditModelIds[GetIndexByWeight(banditModelWeights)];
            FixMissingGunAndModel(robot, defaultAIGunID, defaultBadModelID);
            robot.name = robotName[1];
        }


        return robot;
    }

    /// <summary>
    /// 根据权值获取索引
    /// </summary>
    /// <param name="weight"> 全局权值</param>
    /// <returns></returns>
    private int GetIndexByWeight(int[] weight)
    {
        
        // Example: weights 3 and 1 sum to 4. A draw of 0.5 becomes 2, which is at most 3, so the
        // result is index 0. A draw of 0.9 becomes 3.6, which is above 3; subtracting 3 leaves
        // 0.6, which is at most 1, so the result is index 1.
        float weightSum = 0;
        for (int i = 0; i < weight.Length; i++)
        {
            weightSum += weight[i];
        }

        float random = UnityEngine.Random.value;
        random *= weightSum;

        for (int i = 0; i < weight.Length; i++)
        {
            if (random <= weight[i])
            {
                return i;
            }

            random -= weight[i];
        }

        // Fallback for a value still left over after the loop, for example from float rounding. An
        // empty array also gives 0.
        return 0;
    }

    /// <summary>
    /// Each entry has the form id:weight, for example "5:3". A part that does not parse becomes 0,
    /// and an entry without a colon throws an index error. Both output arrays have to be at least
    /// as long as source.
    /// </summary>
    private void SplitTwoArray(string[] source,ref int[] array1,ref int[] array2)
    {
        for (int i = 0; i < source.Length; i++)
        {
            string[] temp = source[i].Split(':');
            int.TryParse(temp[0],out array1[i]);
            int.TryParse(temp[1],out array2[i]);
        }
    }

    /// <summary>
    /// Both local modes share this path; only the PVPMate rows chosen beforehand differ.
    /// </summary>
    void EnterRobotMatch()
    {
        ReadyParticipant();
    }
    #endregion
}
