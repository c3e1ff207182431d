/*
 * Opens a master-weapon panel for an encoded gun id and reports clicks on its change button to
 * ClickChange subscribers, passing that gun id. One shared instance is created on first access.
 * LoadUI asks UIManager for the prefab only once until Close runs; OnloadMaster then hooks the
 * button and fills the view. Later LoadUI calls refill the view that is already loaded. In
 * escape-type levels InitData also compares the hero's current gun with the offered gun by combat
 * power.
 */
using System;
using System.Runtime.CompilerServices;

public class UIMasterWeaponMgr
{
    private static UIMasterWeaponMgr instance;
    
    /// <summary>
    /// Adding and removing handlers is synchronized on this instance, so concurrent subscribers
    /// cannot lose each other's handlers.
    /// </summary>
    public event Action<int> ClickChange
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            clickChange += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            clickChange -= value;
        }
    }
    public static UIMasterWeaponMgr Instance
    {
        get
        {
            if(null == instance)
            {
                instance = new UIMasterWeaponMgr();
            }
            return instance;
        }
    }

    private UIMasterWeapon master;
    private bool isExist = false;
    private int gunID = 0;

    /// <summary>
    /// Starts with a do-nothing handler, so Click can raise the event even when nobody has
    /// subscribed.
    /// </summary>
    private Action<int> clickChange = delegate(int a) { return; };
    
    public void LoadUI(int id)
    {
        gunID = id;
        // isExist becomes true before the asynchronous load finishes, so a repeat call never
        // requests a second copy of the prefab; until the load is back, its callback shows the
        // latest gunID.
        if(isExist)
        {
            if(null != master)
                InitData(true);
        }
        else
        {
            isExist = true;
            UIManager.Instance.LoadUI("UI/Prefab/MasterWeapon", OnloadMaster);
        }
    }
    
    public void Close()
    {
        if(null != master)
        {
            // Removes the handler added in OnloadMaster, so if the same button is wired again it
            // does not call Click twice.
            UIEventListener.Get(master.btnChange).onClick -= Click;

            master.gameObject.SetActive(false);
            master.Close(0f);
            master = null;
        }
        
        // Cleared so that the next LoadUI requests the prefab again instead of expecting a loaded
        // view.
        isExist = false;
    }

    private void OnloadMaster(UIBase obj)
    {
        master = obj as UIMasterWeapon;

        UIEventListener.Get(master.btnChange).onClick += Click;
        
        InitData(false);
    }
    
    /// <summary>
    /// The parameter hides the field: true means the view was already showing, so its timer is
    /// reset rather than started.
    /// </summary>
    private void InitData(bool isExist)
    {
        master.SetWeaponTxt(gunID / 1000);
        if(isExist)
            master.ResetTimer();
        else
            master.StartTimer();

        if (LevelSys.Instance.GetLevelType() == LevelType.Level_Escape_Type)
        {
            master.startTime = true;
            if (LevelSys.Instance.GetCurLevelID() == 160205)
                master.startTime = false;

            UIMasterWeapon.UIWeaponInfo.Data oldGunData = new UIMasterWeapon.UIWeaponInfo.Data();
            UIMasterWeapon.UIWeaponInfo.Data newGunData = new UIMasterWeapon.UIWeaponInfo.Data();

            GunData newData = new GunData();
            // The id is split by decimal digits, e.g. 12345 gives 12, 3 and 45.
            newData.Init(gunID / 1000, 1, gunID % 1000 / 100, gunID % 1000 % 100);

            Agent hero = LevelSys.Instance.GetHero();
            GunData oldData = hero.BlackBoard.GunData;
            WeaponConfig config = oldData.WeaponConfig;
            int isPositive = 0;
            // Only a strictly higher old power marks the old gun 1 and the new gun -1. Equal or
            // lower power gives the old gun -1 and the new gun 1.
            if (oldData.curCombatPower > newData.curCombatPower)
                isPositive = 1;
            else
                isPositive = -1;

            oldGunData.m_ilevelV = StorageMgr.Instance.GetGunLevelUiName(oldData);
            oldGunData.m_iiconV = config.weaponPic;
            oldGunData.m_tNmaeV = config.weaponName;
            oldGunData.m_tTypeNameV = config.typeName;
            oldGunData.m_tDamageV = string.Format("战斗力:{0}", oldData.curCombatPower);
            oldGunData.m_Damage = isPositive;

            config = newData.WeaponConfig;
            newGunData.m_ilevelV = StorageMgr.Instance.GetGunLevelUiName(newData);
            newGunData.m_iiconV = config.weaponPic;
            newGunData.m_tNmaeV = config.weaponName;
            newGunData.m_tTypeNameV = config.typeName;
            newGunData.m_tDamageV = string.Format("战斗力:{0}", newData.curCombatPower);
            newGunData.m_Damage = isPositive * -1;
            master.SetEscapeData(oldGunData, newGunData);
        }

    }
    
    /// <summary>
    /// Stops the view's timer before telling subscribers which gun id was chosen.
    /// </summary>
    private void Click(UnityEngine.GameObject go)
    {
        master.StopTimer();
        
        if(null != clickChange)
        {
            clickChange(gunID);
        }
    }
}
