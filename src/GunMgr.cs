/*
 * Keeps the player's guns in memory and keeps them in step with the local save. Init loads the gun
 * save and the last-used-type save, then builds four structures in order, each from the one before
 * it: every configured gun (AllPlayerGun), the owned guns (GunBag), the backpacks (EquipBagCon)
 * and the guns equipped in the current backpack (EquipGun). GunBag and the backpacks hold the same
 * GunData objects as AllPlayerGun, so Init on one of them changes it in every collection. Equip,
 * upgrade, premium and compound calls update the save first or alongside the in-memory objects,
 * then send Messenger events and statistics.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
/// <summary>
/// 管理所有枪身
/// </summary>
public class GunMgr
{
    /// <summary>
    /// Values are compared with WeaponConfig.weaponType and also serve as indexes into the lock
    /// array that GetLockGunArray builds, which has slots 0 to 4.
    /// </summary>
    public enum GunType
    {
        Regula = 1,
        Gravity = 2,
        Experiment = 3,
        Sniper = 4,

        Ggrenade = 99,
    }
    /// <summary>
    /// The two slots a backpack has: the main slot takes only Regula guns and the sub slot takes
    /// every other type. Max is the slot count that loops use.
    /// </summary>
    public enum GunpLace
    {
        E_MinaGun = 0,
        E_SubgroupGun = 1,
        Max
    }
    /// <summary>
    /// Each value doubles as an index into EquipBagCon and as the backpack id stored in the save.
    /// </summary>
    public enum BackpackId
    {
        B_No1 = 0,
        B_No2 =1,
        B_No3 =2,
        B_No4 =3,
    }
    /// <summary>
    /// Keyed by the weapon config id, with one GunData for every configured weapon, owned or not.
    /// </summary>
    public Dictionary<int, GunData> AllPlayerGun; 
    /// <summary>
    /// Owned guns keyed by the save's UniqueID; each value is the same object stored under its
    /// weapon id in AllPlayerGun.
    /// </summary>
    public Dictionary<int, GunData> GunBag;
    /// <summary>
    /// Equipped guns of the current backpack keyed by weaponType. Because slots are split by type,
    /// it holds at most a Regula gun and one other type.
    /// </summary>
    public Dictionary<int, GunData> EquipGun;
    /// <summary>
    /// One slot dictionary per backpack, indexed by backpack id.
    /// </summary>
    public List<Dictionary<GunMgr.GunpLace, GunData>> EquipBagCon;
    /// <summary>
    /// Set together with m_curEquipBag in InitEquipBagCon and ReplaceBackpack, so the two always
    /// name the same backpack.
    /// </summary>
    public int m_curEquipBagId;
    public BackpackId m_curEquipBag;
    /// <summary>
    /// Save holding the gun records (WeaponID, level, quality, grade, equipped State), the stored
    /// backpacks, the current backpack id and the starter-setup flag.
    /// </summary>
    StorageGunModel LocalModel;
    StorageModel lastUseGunModel;

    static GunMgr m_Instance;
    /// <summary>
    /// Created lazily on first access, and Init runs before the instance is returned, so every
    /// caller sees filled collections.
    /// </summary>
    public static GunMgr Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GunMgr();
                m_Instance.Init();  
                
            }
            return m_Instance;
        }
    }
    /// <summary>
    /// The order matters: GunBag looks up AllPlayerGun, the starter branch of InitEquipBagCon reads
    /// GunBag, and InitEquipGun reads the backpack chosen in InitEquipBagCon.
    /// </summary>
    public void Init()
    {
        LocalModel = LocalStorageMgr.Instance.GetLocalData<StorageGunModel>(GoodsFactory.Types.TFire_Gun);
        lastUseGunModel = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_LastBattleUseGun);
        InitAllGun();
        InitGunBag();
        InitEquipBagCon();
        InitEquipGun();
    }
    //初始化配置表记录的所有枪 bag
    public void InitAllGun()
    {
        // Guns start at level 1; a weapon id listed twice in the initial table is added only once.
        AllPlayerGun = new Dictionary<int, GunData>();
        List<WeaponInitial> weaponsInitialList = DataCenter.Instance.WeaponInitialDB.GetAllList();
        for (int i = 0; i < weaponsInitialList.Count; i++)
        {
            if (!AllPlayerGun.ContainsKey(weaponsInitialList[i].weaponId))
            {
                WeaponConfig weaponConfig = DataCenter.Instance.WeaponConfigDB[weaponsInitialList[i].weaponId];
				GunData newGd = new GunData ();
				newGd.Init (weaponConfig.id, 1, weaponConfig.weaponOrder, weaponConfig.weaponQuality);
				AllPlayerGun.Add (weaponConfig.id, newGd);
            }
        }
    }
    //玩家存档 bag
    public void InitGunBag()
    {
        // Rebuilt from scratch on each call, so InitEquipBagCon can call it again after appending
        // a save record.
        GunBag = new Dictionary<int, GunData>();
        for (int i = 0; i < LocalModel.Datas.Count; i++)
        {
            // A save record whose WeaponID is missing from AllPlayerGun is skipped. Two records
            // with the same WeaponID both map to one shared object, which ends up with the later
            // record's UniqueID and stats.
            if (!GunBag.ContainsKey(LocalModel.Datas[i].UniqueID))
            {
                GunData gd;
                if (AllPlayerGun.TryGetValue(LocalModel.Datas[i].WeaponID, out gd))
                {
                    StorageGunData gundata= LocalModel.Datas[i];
                    gd.UniqueID = gundata.UniqueID;
                    gd.Init(gundata.WeaponID, gundata.Level, gundata.Quality, gundata.QualityGrade);
                    GunBag.Add(LocalModel.Datas[i].UniqueID, gd);
                }
            }          
        }        
    }
    //背包控制器
    public void InitEquipBagCon() 
    {
        // The saved backpacks are loaded in save order, so a list index matches a backpack id only
        // if the save stores them in id order.
        EquipBagCon = new List<Dictionary<GunMgr.GunpLace, GunData>>();
        m_curEquipBagId = LocalModel.curUseBackpack;
        m_curEquipBag = (BackpackId)m_curEquipBagId;
        //存档
        for (int i = 0; i < LocalModel.Backpack.Count; i++)
        {
            EquipBagCon.Add(CreationBackpack(LocalModel.Backpack[i]));
        }
        //新手装
        if (!LocalModel.isArchive)
        {
            // Runs only while the save is not marked archived. SetAddisArchive at the end sets
            // that mark, so the starter setup happens once.
            Dictionary<GunMgr.GunpLace, GunData> EquipBag = new Dictionary<GunMgr.GunpLace, GunData>();
            GunData mGun = null;
            GunData sGun = null;
            // Collects the guns flagged as equipped in the save. A Regula gun becomes the main gun
            // and any other type the sub gun; if several match, the last one wins.
            for (int i = 0; i < LocalModel.Datas.Count; i++)
            {
                if (LocalModel.Datas[i].State)
                {
                    GunData gd = GunBag[LocalModel.Datas[i].UniqueID];
                    if (gd.WeaponConfig.weaponType == (int)GunMgr.GunType.Regula)
                        mGun = gd;
                    else
                        sGun = gd;
                }
            }
            if (mGun==null)
            {
                // GetGunById returns the shared AllPlayerGun object, so the InitGunBag call below
                // updates this same mGun with the new record's UniqueID.
                mGun= GetGunById(1101);       //加特林
                // The starter gun is the new player's own, equipped.
                LocalModel.AddLocalData(mGun.WeaponID, mGun.WeaponLv, mGun.WeaponQuality, mGun.WeaponQualityGrade);
                LocalModel.Datas[LocalModel.Datas.Count - 1].State = true;
                // The rebuild adds the just-appended record to GunBag.
                InitGunBag();
            }
            EquipBag.Add(GunMgr.GunpLace.E_MinaGun, mGun);
            LocalModel.SetBackpack(m_curEquipBagId, (int)GunMgr.GunpLace.E_MinaGun, mGun.WeaponID);
            if (sGun!=null)
            {
                EquipBag.Add(GunMgr.GunpLace.E_SubgroupGun, sGun);
                LocalModel.SetBackpack(m_curEquipBagId, (int)GunMgr.GunpLace.E_SubgroupGun, sGun.WeaponID);
            }
            // The starter bag replaces the first stored backpack or becomes the first one, while
            // the save write above goes to slot m_curEquipBagId.
            if (EquipBagCon.Count > 0)
                EquipBagCon[0] = EquipBag;
            else
                EquipBagCon.Add(EquipBag);
            LocalModel.SetAddisArchive();
        }
    }
    //当前装备的
    public void InitEquipGun()
    {
        // Reads EquipBagCon at m_curEquipBagId, so the list must already hold an entry at that
        // index. Entries without a WeaponConfig are skipped.
        EquipGun = new Dictionary<int, GunData>();    
        foreach (GunData gd in EquipBagCon[m_curEquipBagId].Values)
        {
            if (gd != null &&gd.WeaponConfig!=null)
                EquipGun.Add(gd.WeaponConfig.weaponType, gd);
        }    
    }
    //通过weaponID 获得gundata
    public GunData GetGunById(int weaponID)
    {
        if (AllPlayerGun.ContainsKey(weaponID))
            return AllPlayerGun[weaponID];
        return null;
    }
    //返回可购买枪货配置表
    public List<WeaponConfig> GetAllGunByType() { 
       
        // Returns the config of every configured gun, owned or not, in dictionary order.
        List<WeaponConfig> Cons=new List<WeaponConfig>();
        var itor = AllPlayerGun.GetEnumerator();
        while (itor.MoveNext())
        {
            Cons.Add(itor.Current.Value.WeaponConfig);
        }
        return Cons;
    }
    public List<WeaponConfig> GetAllGunByType(int gunType)
    {

        // Returns only the configs whose weaponType equals gunType; a type with no guns gives an
        // empty list.
        List<WeaponConfig> Cons = new List<WeaponConfig>();
        var itor = AllPlayerGun.GetEnumerator();
        while (itor.MoveNext())
        {
            if (itor.Current.Value.WeaponConfig.weaponType == gunType)
                Cons.Add(itor.Current.Value.WeaponConfig);
        }
        return Cons;
    }
    /// <summary>
    /// 选择gundata 用以场景中获得属性
    /// </summary>
    /// <param name="weaponID"></param>
    /// <returns></returns>
    public ActorDataComp GetGunActorData(int weaponID)
    {
        // Scans values instead of using a key, matching on the WeaponID that the GunData holds.
        // GunData is returned as its ActorDataComp base.
        var itor = AllPlayerGun.GetEnumerator();
        while (itor.MoveNext())
        {
            if (itor.Current.Value.WeaponID == weaponID)
                return itor.Current.Value;
        }
        return null;
    }
    public List<ActorDataComp> GetTotalGunFromAll(GunType gunType)
    {
        List<ActorDataComp> cons = new List<ActorDataComp>();
        var itor = AllPlayerGun.GetEnumerator();
        while (itor.MoveNext())
        {
            if (itor.Current.Value.WeaponConfig.weaponType == (int)gunType)
                cons.Add(itor.Current.Value);
        }
        return cons;
    }
    /// <summary>
    /// 是否拥有这把枪
    /// </summary>
    /// <param name="weaponID"></param>
    /// <returns></returns>
    public bool HaveGun(int weaponID)
    {
        // Linear scan of owned guns by weapon id; the dictionary key there is UniqueID, not weapon
        // id.
        var itor = GunBag.GetEnumerator();
        while (itor.MoveNext())
        {
            if (itor.Current.Value.WeaponID == weaponID)
                return true;
        }
        return false;
    }
    public GunData GetGunByWeaponID(int weaponID)
    {
        var itor = GunBag.GetEnumerator();
        while (itor.MoveNext())
        {
            if (itor.Current.Value.WeaponID == weaponID)
                return itor.Current.Value;
        }
        return null;

    }
    //add gun自动更新
    public GunData AddGun(int weaponID, int level, int quality, int qualityGrade)
    {
        // Not owned: a save record is appended and the shared GunData is filled from it. Already
        // owned: the weapon's pieces are given as goods instead, and the method returns null.
        if (!HaveGun(weaponID))
        {
            LocalModel.AddLocalData(weaponID, level, quality, qualityGrade);
            GunData gd = null;
            if (AllPlayerGun.TryGetValue(weaponID, out gd))
            {
                // Crafting sets changeType to Combinegun just before calling here, so a crafted
                // gun skips the buy statistics and the buy-count guide record. The flag is reset
                // here once used.
                if (DataStatistics.changeType!=ChangeType.Combinegun)
                {
                        // With no unlocked normal level, statistics get 0 as the highest level.
                        int highestlevel = 0;
                        if (LevelPatternMgr.Instance.GetHighestUnlockLevel(LevelType.Level_Normal_Type, LevelDiffculty.Level_Normal)!=null)
                        {
                                highestlevel=LevelPatternMgr.Instance.GetHighestUnlockLevel(LevelType.Level_Normal_Type, LevelDiffculty.Level_Normal).id;
                        }
                        DataStatistics.StatisticsBuyGun(gd.WeaponConfig.weaponName,highestlevel,GunBag.Count);
                        GuideRecordMgr.Instance.AddBuyGunTimes(1);
                }
                else
                        DataStatistics.changeType = ChangeType.None;
                // AddLocalData has just appended this record, so the last entry is the new gun and
                // carries its UniqueID.
                StorageGunData gundata = LocalModel.Datas[LocalModel.Datas.Count - 1];
                gd.UniqueID = gundata.UniqueID;
                gd.Init(gundata.WeaponID, gundata.Level, gundata.Quality, gundata.QualityGrade);
                GunBag.Add(gundata.UniqueID, gd);

                Messenger.Broadcast<GunData>("MSG_BUY_WEAPON", gd);
                DataStatistics.StatisticsGun(gd.WeaponConfig.weaponName);
            }
            return gd;
        }
        else
        {
            // Turns the duplicate into the goods listed under the config's weaponPieces.
            WeaponConfig wc = DataCenter.Instance.WeaponConfigDB[weaponID];
            GoodsFactory.GoodsStandard[] gs = GoodsFactory.GetCostGoods(wc.weaponPieces);
            GoodsFactory.AddGoods(gs);
        }
        return null;

    }
    public List<WeaponConfig> GetBagWeapon()
    {
        List<WeaponConfig> weaponlst = new List<WeaponConfig>();
        var itor = GunBag.GetEnumerator();
        while (itor.MoveNext())
        {
            weaponlst.Add(itor.Current.Value.WeaponConfig);
        }
        return weaponlst;
    }
    public  List<ActorDataComp> GetTotalGunByType(GunType gunType)
    {
        List<ActorDataComp> cons = new List<ActorDataComp>();
        var itor= GunBag.GetEnumerator();
        while (itor.MoveNext())
        {
            if (itor.Current.Value.WeaponConfig.weaponType == (int)gunType)
                cons.Add(itor.Current.Value);
        }
        return cons;
    }
    public List<ActorDataComp> GetTotalGunByType()
    {
        List<ActorDataComp> cons = new List<ActorDataComp>();
        var itor = GunBag.GetEnumerator();
        while (itor.MoveNext())
        {
            cons.Add(itor.Current.Value);
        }
        return cons;
    }

    public Dictionary<GunMgr.GunpLace, GunData> CreationBackpack(StorageBackpackData bagdata)
    {
        // Each stored entry's Value is looked up as a weapon config id in AllPlayerGun. Ids that
        // are unknown or have no config are skipped.
        Dictionary<GunMgr.GunpLace, GunData> dic = new Dictionary<GunpLace, GunData>();
        for (int i = 0; i < bagdata.Backpack.Count; i++)
        {
            GunData gun = GetGunById(bagdata.Backpack[i].Value);
            if (gun!=null&&gun.WeaponConfig!=null)
            {
                // A later entry for the same slot replaces an earlier one. For example, with
                // entries for Regula gun A, Gravity gun B and Regula gun C, the main slot ends as
                // C and the sub slot as B.
                if (gun.WeaponConfig.weaponType == (int)GunMgr.GunType.Regula)
                {
                    if (dic.ContainsKey(GunpLace.E_MinaGun))
                        dic[GunpLace.E_MinaGun] = gun;
                    else
                        dic.Add(GunpLace.E_MinaGun, gun);
                }
                else 
                {
                    if (dic.ContainsKey(GunpLace.E_SubgroupGun))
                        dic[GunpLace.E_SubgroupGun] = gun;
                    else
                        dic.Add(GunpLace.E_SubgroupGun, gun);
                }
            } 
        }
        return dic;
    }
    //备用
    public Dictionary<GunMgr.GunpLace, GunData> GetCurEquipBag()
    {
        // Returns the live dictionary, so changes a caller makes show up in EquipBagCon.
        return EquipBagCon[m_curEquipBagId];
    }
    public GunData GetCurEquipBagGun(GunMgr.GunpLace place)
    {
        // Never returns null. A missing or null slot is filled with a new empty GunData, which
        // then stays in the backpack; ReplaceGun treats a slot whose UniqueID is 0 as such a
        // placeholder.
        if (!EquipBagCon[m_curEquipBagId].ContainsKey(place))
        {
            EquipBagCon[m_curEquipBagId].Add(place, new GunData());
        };
        if (EquipBagCon[m_curEquipBagId][place] == null)
        {
            EquipBagCon[m_curEquipBagId][place] = new GunData(); 
        }
        return EquipBagCon[m_curEquipBagId][place];
    }
    public GunData GetEquipBagGun(BackpackId EquipBag, GunMgr.GunpLace place)
    {
        // Same lazy filling as GetCurEquipBagGun, but for any backpack by id; the id must be below
        // EquipBagCon.Count.
        if (!EquipBagCon[(int)EquipBag].ContainsKey(place))
        {
            EquipBagCon[(int)EquipBag].Add(place, new GunData());
        }
        if (EquipBagCon[(int)EquipBag][place] == null)
        {
            EquipBagCon[(int)EquipBag][place] = new GunData();
            
        }
        return EquipBagCon[(int)EquipBag][place];
    }
    public void SetCurEquipBagGun(GunMgr.GunpLace place, GunData data)
    {
        // Writes the slot in memory in every case. The save is updated only for a non-null gun, so
        // clearing a slot leaves the saved backpack entry as it was.
        if (!EquipBagCon[m_curEquipBagId].ContainsKey(place))
        {
            EquipBagCon[m_curEquipBagId].Add(place, data);
        }
        EquipBagCon[m_curEquipBagId][place] = data;
        if (data != null)
        {
            LocalModel.SetBackpack(m_curEquipBagId, (int)place, data.WeaponID);
        }
                 
    }
    //切换背包
    public bool ReplaceBackpack(GunMgr.BackpackId EquipBag)
    {
        // Returns false, changing nothing, when the backpack is locked or is already the current
        // one.
        string hint;
        if (!isBackpackUnlocked(EquipBag, out hint))
        {
            return false;
        }
        if (m_curEquipBagId == (int)EquipBag)
        { return false; }
        m_curEquipBagId = (int)EquipBag;
        m_curEquipBag = EquipBag;
        LocalModel.SetUseBackpack(m_curEquipBagId);
        StorageBackpackData bag;
        // A backpack missing from the save is created and appended to EquipBagCon. Add appends, so
        // it lands at index m_curEquipBagId only when the list holds exactly that many entries;
        // for example, switching to B_No2 with one stored backpack puts it at index 1.
        if (!LocalModel.IsExist(m_curEquipBagId, out bag))
        {
            LocalModel.Creation(bag);
            bag.Locl();
            EquipBagCon.Add(CreationBackpack(bag));
        }
        // EquipGun is rebuilt for the new backpack before the main-gun check below reads it.
        InitEquipGun();
        // A backpack without a main gun gets the starter gun, as the first one does.
        if (GetEquipGunByType(GunType.Regula) == null)
            ReplaceGun(GetGunByWeaponID(1101).UniqueID);
        SaveLastUsedGunType(GunType.Regula);
        return true;
    }
    //是否处于可切换背包场景
    public bool isSwitchBackpack(LevelType modeltype)
    {
        // Returns true when the mode row's backpack field is 0.
        ModeRule mode = DataCenter.Instance.ModeRuleDB[(int)modeltype];
        if (mode.backpack==0)
        {
            return true;
        }
        return false;
    }
    public bool isBackpackUnlocked(BackpackId id, out string hint)
    {
        // The hint is filled only for B_No2. B_No3, B_No4 and unknown ids return false with an
        // empty hint.
        hint = string.Empty;
        switch (id)
        {
            case BackpackId.B_No1:
                return true;
            case BackpackId.B_No2:
                hint = "通关2-5解锁";
                return LevelPatternMgr.Instance.IslevelSuccess(110205);
            case BackpackId.B_No3:
                return false;
            case BackpackId.B_No4:
                return false;
        }
        return false;
    }
    public List<GunData> GetAllBackpackByLimit(LevelType modeltype)
    {
        // Visits every slot of every backpack. GetEquipBagGun fills empty slots with new GunData
        // objects as it goes, and the WeaponConfig check keeps any without a config out of the
        // list. Guns whose type is locked (flag 1) in the mode are skipped.
        List<GunData> Gunlst = new List<GunData>();
        for (int  i= 0;  i< EquipBagCon.Count;  i++)
        {
            for (int j = 0; j < (int)GunpLace.Max; j++)
            {
                GunData data = GetEquipBagGun((BackpackId)i, (GunpLace)j);
                if (data != null && data.WeaponConfig != null && !isModelGunType(modeltype, (GunType)data.WeaponConfig.weaponType))
                    Gunlst.Add(data);
            }        
        }    
        return Gunlst;
    }   
    public void ReplaceGun(int uniqueID)
    {
        // The uniqueID must be a GunBag key, because the indexer is used and not TryGetValue.
        GunData gd = GunBag[uniqueID];
        if (gd != null)
        {
            if (gd.WeaponConfig.weaponType == (int)GunMgr.GunType.Regula)
            {
                if (EquipGun.ContainsKey((int)GunMgr.GunType.Regula))
                {
                    // An equipped Regula gun is unflagged in the save before being replaced; a
                    // placeholder in the slot is simply replaced.
                    if (GetCurEquipBagGun(GunpLace.E_MinaGun).UniqueID!=0)
                    {
                         LocalModel.SetLocalData(GetCurEquipBagGun(GunpLace.E_MinaGun).UniqueID, false);
                         EquipGun[(int)GunMgr.GunType.Regula] = gd;
                    }
                    else
                       EquipGun[(int)GunMgr.GunType.Regula] = gd;
                }
                else
                    EquipGun.Add((int)GunMgr.GunType.Regula, gd);

                // Puts the gun in the main slot, writes it to the save's backpack, and flags the
                // save record as equipped.
                SetCurEquipBagGun(GunMgr.GunpLace.E_MinaGun, gd);
                LocalModel.SetLocalData(uniqueID, true);
            }

            else
            {
                // ContainsKey is tested first so that GetCurEquipBagGun does not create a
                // placeholder here. A real sub gun is unflagged and its type is removed before the
                // new gun is added under its own type, which may differ.
                if (EquipBagCon[m_curEquipBagId].ContainsKey(GunpLace.E_SubgroupGun) && GetCurEquipBagGun(GunpLace.E_SubgroupGun).UniqueID!=0)
                {
                    LocalModel.SetLocalData(GetCurEquipBagGun(GunpLace.E_SubgroupGun).UniqueID, false);
                    EquipGun.Remove(GetCurEquipBagGun(GunpLace.E_SubgroupGun).WeaponConfig.weaponType);
                }
                EquipGun.Add(gd.WeaponConfig.weaponType, gd);
                SetCurEquipBagGun(GunMgr.GunpLace.E_SubgroupGun, gd);
                LocalModel.SetLocalData(uniqueID, true);
            }
        }
    }
    public void UninstallGun( int weaponType)
    {
        // Unflags the equipped gun of that type in the save, then clears the matching slot. A
        // non-Regula type always clears the sub slot.
        if (EquipGun.ContainsKey(weaponType))
        {
            LocalModel.SetLocalData(EquipGun[weaponType].UniqueID, false);
            EquipGun.Remove(weaponType);
        }
        if (weaponType ==(int) GunMgr.GunType.Regula)
        {
            SetCurEquipBagGun(GunpLace.E_MinaGun, null);
        } else
        {             
            SetCurEquipBagGun(GunpLace.E_SubgroupGun, null);
        }      
    }
    /// <summary>
    /// Dictionary enumeration order is not defined by the API, so an index means nothing more than
    /// the order the current entries happen to come back in. If idx is at or past the end, no entry
    /// is taken and the method returns null; a negative idx also returns null.
    /// </summary>
    public GunData GetEquipWeaponByIndex(int idx)
    {
        var itor = EquipGun.GetEnumerator();
        int i = 0;
        GunData cons = null;
        while (itor.MoveNext())
        {
            if (i >= idx)
            {
                cons = itor.Current.Value;
                break;
            }
            i++;
        }
        if(i != idx)
        {
            return null;
        }
        return cons;
    }
    public void UnInitEquipGun()
    {
        // Resets every equipped gun. These are the same objects held in AllPlayerGun and GunBag,
        // so the reset shows there too.
        var itor = EquipGun.GetEnumerator();
        while (itor.MoveNext())
        {
            itor.Current.Value.Reset();
        }
    }
    public GunData GetEquipGunByType(GunType gunType)
    {
        GunData data = null;
        if (EquipGun.TryGetValue((int)gunType, out data))
        {
            return data;
        } 
        return null;
    }   
    public int  GetEquipWeaponCombat()
    {
        // Sum of curCombatPower over the equipped guns, or 0 when none are equipped.
        var itor = EquipGun.GetEnumerator();
        int combat = 0;
        while (itor.MoveNext())
        {
            combat +=itor.Current.Value.curCombatPower;
        }
        return combat;    
    }
    public List<GunData> GetEquipGunByLimit(LevelType limitType)
    {        
        // Keeps the equipped guns whose type has lock flag 0 in the mode.
        int[] lockArray= GetLockGunArray((int)limitType);
        List<GunData> cons = new List<GunData>();
        var itor = EquipGun.GetEnumerator();
        while (itor.MoveNext())
        {
            if (lockArray[itor.Current.Value.WeaponConfig.weaponType] == 0)
                cons.Add(itor.Current.Value);
        }
        return cons;
    }   
    public bool IsEquipGun(int weaponID)
    {
        var itor = EquipGun.GetEnumerator();
        while (itor.MoveNext())
        {
            // Compares the config id, so any owned copy with that weapon id counts.
            if (itor.Current.Value.WeaponConfig.id == weaponID)
                return true;
        }
        return false;
    }
    public bool IsEquipGun(GunData data) {
        // Tests whether this GunData is among the equipped values, using the dictionary's default
        // equality.
        return EquipGun.ContainsValue(data);
    }
    public void SaveLastUsedGunType(GunType type) 
    {
        // Writes the type through UIHelper.Num into the last-use save, then saves it at once.
        lastUseGunModel.SaveValue=UIHelper.Num((int)type);
        lastUseGunModel.Save();      
    }
    public int[] GetLockGunArray(int type)
    {
        // Entries 1 to 4 take the mode's lock flags, and entry 0 stays 0. When the mode row is
        // null, every entry stays 0 and nothing counts as locked.
        int[] gunLimit = new int[5];
        ModeRule mode = DataCenter.Instance.ModeRuleDB[type];
        if (mode != null)
        {
            gunLimit[(int)GunType.Regula] = mode.lockRegula;
            gunLimit[(int)GunType.Gravity] = mode.lockGravity;
            gunLimit[(int)GunType.Experiment] = mode.lockExperiment;
            gunLimit[(int)GunType.Sniper] = mode.lockSnipe;
        }
        return gunLimit;
    }
    public bool isModelGunType(LevelType modeltype,GunType guntype)
    {
        int[] limiteArr = GetLockGunArray((int)modeltype);
        // Only a flag of exactly 1 counts as locked.
        if (limiteArr[(int)guntype] == 1)
        {
            return true;
        }
        return false;
    }
    public bool isGunLimit(LevelType modeltype)
    {
        // Returns true when the mode row's limit field is 0.
        ModeRule mode = DataCenter.Instance.ModeRuleDB[(int)modeltype];
        if (mode.limit == 0)
        {
            return true;
        }
        return false;
    }
    public void UpgradeGun(int uniqueID)
    {
        // Raises the level by one without checking the level cap or gold; CanUpgradeGun holds
        // those tests. The save is written before the in-memory Init, and the event uses kind 1
        // with a count of 1.
        if (GunBag.ContainsKey(uniqueID))
        {
            GunData gd = GunBag[uniqueID];
            DataStatistics.StatisticsStrengthGun(gd.WeaponConfig.weaponName, gd.WeaponLv + 1,StrenghtType.Normal);
            GuideRecordMgr.Instance.AddStrenghtTimes(1); 
            LocalModel.SetLocalData(uniqueID, gd.WeaponLv +1,gd.WeaponQuality,gd.WeaponQualityGrade);
            gd.Init(gd.WeaponID,gd.WeaponLv+1, gd.WeaponQuality, gd.WeaponQualityGrade);
            Messenger.Broadcast<int, GunData,int>("MSG_STRENGTHEN_WEAPON",1, gd, 1);
        }
    }
    public void UpgradeGunToMax(int uniqueID)
    {
        // Sets the level straight to WeaponMaxLv with the same save-then-Init order as UpgradeGun.
        if (GunBag.ContainsKey(uniqueID))
        {
            GunData gd = GunBag[uniqueID];
            DataStatistics.StatisticsStrengthGun(gd.WeaponConfig.weaponName, gd.WeaponMaxLv, StrenghtType.OneKeyRmb);
            GuideRecordMgr.Instance.AddStrenghtTimes(1); 
            LocalModel.SetLocalData(uniqueID, gd.WeaponMaxLv, gd.WeaponQuality, gd.WeaponQualityGrade);
            // The level count is the gun's max level less its current level, taken before Init
            // raises it.
            Messenger.Broadcast<int, GunData, int>("MSG_STRENGTHEN_WEAPON", 1, gd, (gd.WeaponMaxLv-gd.WeaponLv));
            gd.Init(gd.WeaponID, gd.WeaponMaxLv, gd.WeaponQuality, gd.WeaponQualityGrade);
        }
    }
    public bool CompoundGun(int weaponID)
    {
        GunData gd = null;
        if (AllPlayerGun.TryGetValue(weaponID, out gd))
        {
            // The statistics fields are set before AddGun, so AddGun records no purchase and
            // resets changeType. If the gun is already owned, AddGun instead adds the weaponPieces
            // goods and does not reset changeType, and this method still returns true.
            if (GoodsFactory.CanCostGoods(gd.WeaponConfig.weaponPieces))
            {
                //统计
                DataStatistics.changeType = ChangeType.Combinegun;
                DataStatistics.changeItemName =gd.WeaponConfig.weaponName;
                DataStatistics.obtainType = ObtainType.DebrisCompound;

                GoodsFactory.CostGoodsByCostID(gd.WeaponConfig.weaponPieces);
                // The new gun gets level 1, with the config's weaponOrder and weaponQuality passed
                // as quality and grade.
                AddGun(weaponID, 1, gd.WeaponConfig.weaponOrder, gd.WeaponConfig.weaponQuality);
                return true;
            }                
        }
        return false;
    }
    public bool PremiumGun(int uniqueID)
    {
        GunData gd = null;
        // All three checks pass before anything is spent: the gun is owned, its quality-cost goods
        // are affordable, and its gold cost is affordable. The quality grade then rises by one
        // without a cap check; CanPremiumGun holds the cap test.
        if (GunBag.TryGetValue(uniqueID,out gd)&&
            GoodsFactory.CanCostGoods(gd.curAttr.weaponQualityCostNum) &&
            CurrencyMgr.Instance.CanCostGold(gd.curAttr.GoldCost))
        {
            GoodsFactory.CostGoods(GoodsFactory.Types.TFire_Gold, 2222, gd.curAttr.GoldCost);
            DataStatistics.StatisticsUpstartGun(gd.WeaponConfig.weaponName, gd.WeaponQualityGrade+1, StrenghtType.Normal);
            GuideRecordMgr.Instance.AddRisingGunTimes(1); 
            GoodsFactory.CostGoodsByCostID(gd.curAttr.weaponQualityCostNum);
            LocalModel.SetLocalData(uniqueID, gd.WeaponLv, gd.WeaponQuality, gd.WeaponQualityGrade + 1);
            gd.Init(gd.WeaponID, gd.WeaponLv, gd.WeaponQuality, gd.WeaponQualityGrade + 1);
            Messenger.Broadcast<int, GunData, int>("MSG_STRENGTHEN_WEAPON",2, gd,1);            
            return true;
        }
        return false;
    }
    public bool PremiumGunToDiamond(int uniqueID)
    {
        GunData gd = null;
        // Unlike PremiumGun, only ownership is tested before the diamond cost and the quality-cost
        // goods are spent.
        if (GunBag.TryGetValue(uniqueID, out gd))
        {
            GoodsFactory.CostGoods(GoodsFactory.Types.TFire_Diamond, 8888, gd.curAttr.DiamondCost);
            DataStatistics.StatisticsUpstartGun(gd.WeaponConfig.weaponName, gd.WeaponQualityGrade+1, StrenghtType.Diamond);
            GuideRecordMgr.Instance.AddRisingGunTimes(1);
            GoodsFactory.CostGoodsByCostID(gd.curAttr.weaponQualityCostNum);
            LocalModel.SetLocalData(uniqueID, gd.WeaponLv, gd.WeaponQuality, gd.WeaponQualityGrade + 1);
            gd.Init(gd.WeaponID, gd.WeaponLv, gd.WeaponQuality, gd.WeaponQualityGrade + 1);
            Messenger.Broadcast<int, GunData, int>("MSG_STRENGTHEN_WEAPON", 2, gd,1);
            return true;
        }
        return false;
    }
    public void PremiumGunToMax(int uniqueID)
    {
        GunData gd = null;
        if (GunBag.TryGetValue(uniqueID, out gd))
        {
            DataStatistics.StatisticsUpstartGun(gd.WeaponConfig.weaponName, gd.WeaponMaxQualityGrade, StrenghtType.OneKeyRmb);
            GuideRecordMgr.Instance.AddRisingGunTimes(1); 
            LocalModel.SetLocalData(uniqueID, gd.WeaponLv,gd.WeaponQuality,gd.WeaponMaxQualityGrade);
            // Taken before Init changes the grade. For example, grade 2 with a maximum of 5
            // broadcasts 3.
            int gained = gd.WeaponMaxQualityGrade - gd.WeaponQualityGrade;
            gd.Init(gd.WeaponID, gd.WeaponLv, gd.WeaponQuality, gd.WeaponMaxQualityGrade);
            Messenger.Broadcast<int, GunData, int>("MSG_STRENGTHEN_WEAPON", 2, gd,gained);
        }
    }
    public bool CanUpgradeGun(int uniqueID)
    {        
        GunData gd = null;
        if (GunBag.TryGetValue(uniqueID, out gd))
        {
            // True only for an owned gun below its max level whose level-up gold cost can be paid.
            if (gd.WeaponLv < gd.WeaponMaxLv
                && CurrencyMgr.Instance.CanCostGold(gd.LevelUpCostNum))
                return true;   
        }
        return false;         
    }
    public bool CanCompoundGun(int weaponID)
    {
        GunData gd = null;
        if (AllPlayerGun.TryGetValue(weaponID, out gd))
        {
            if (GoodsFactory.CanCostGoods(gd.WeaponConfig.weaponPieces))
                return true;
        }
        return false;    
    }
    public bool CanPremiumGun(int uniqueID)
    {
        GunData gd = null;
        if (GunBag.TryGetValue(uniqueID,out gd))
        {
            if (gd.WeaponQualityGrade < gd.WeaponMaxQualityGrade
                && GoodsFactory.CanCostGoods(gd.curAttr.weaponQualityCostNum))
                return true;
        }
        return false;
    }
    public bool CanTypeDot(int weaponType)
    {
        // Type 0 is always false. Otherwise every configured gun of the type is checked, owned or
        // not.
        if (weaponType == 0)
        {
            return false;
        }
        List<WeaponConfig> cons = GetAllGunByType(weaponType);
        GunData gd = null;
        for (int i = 0; i < cons.Count; i++)
        { 
            gd= GetGunById(cons[i].id);
            // Because && binds tighter than ||, this is true when the gun can level up with gold,
            // or its pieces are affordable, or it can raise its grade with affordable quality
            // goods.
            if (gd.WeaponLv < gd.WeaponMaxLv
                && CurrencyMgr.Instance.CanCostGold(gd.LevelUpCostNum)
                || GoodsFactory.CanCostGoods(gd.WeaponConfig.weaponPieces)||
                gd.WeaponQualityGrade < gd.WeaponMaxQualityGrade
                && GoodsFactory.CanCostGoods(gd.curAttr.weaponQualityCostNum))
            {

                return true;
            }
        }
        return false;
    
    }
    public bool CanCompoundGun() {
        var itor = AllPlayerGun.GetEnumerator();
        while (itor.MoveNext())
        {
            // AllPlayerGun keys are weapon ids, so this checks for any gun the player lacks whose
            // pieces can be paid.
            if (!HaveGun(itor.Current.Key))
            {
                if (GoodsFactory.CanCostGoods(itor.Current.Value.WeaponConfig.weaponPieces))
                    return true;

            }

        }
        return false;
    }
    public bool CanPremiumOrUpgrade() {
        var itor = GunBag.GetEnumerator();
        while (itor.MoveNext())
        {
            // True as soon as one owned gun can raise its grade or its level with what the player
            // has.
            if (itor.Current.Value.WeaponQualityGrade < GunBag[itor.Current.Key].WeaponMaxQualityGrade &&
                GoodsFactory.CanCostGoods(itor.Current.Value.curAttr.weaponQualityCostNum))
                return true;


            if (itor.Current.Value.WeaponLv < GunBag[itor.Current.Key].WeaponMaxLv
                && CurrencyMgr.Instance.CanCostGold(GunBag[itor.Current.Key].LevelUpCostNum))
                return true;

        }
        return false;
    }
    public bool isMaxAll(int uniqueID)
    {
        GunData gd = null;
        if (GunBag.TryGetValue(uniqueID, out gd))
        {
            // True only for an owned gun at both max level and max grade; an unknown uniqueID
            // gives false.
            if (gd.WeaponLv >= gd.WeaponMaxLv && gd.WeaponQualityGrade >= gd.WeaponMaxQualityGrade)
                return true;
        }
        return false;
    }
}
