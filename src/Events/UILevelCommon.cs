using UnityEngine;

/// <summary>
/// Common level panel (prefab StoryCommon) shared by the story, challenge and competitive lobbies:
/// the equipped role, the four weapon slots with their lock markers, the level's tasks and
/// rewards, and the start button, whose click raises GotoBattle for the open lobby.
/// </summary>
public class UILevelCommon : UIBase
{
    public static event System.Action GotoBattle;

    public GameObject btnStart;
    public UISprite sprStart;
    public UILabel lblForBtn;
    public GameObject VIP;
    public GameObject getVIP;
    public GameObject forbidClick;

    public UILabel lblRoleName;
    public UITexture texRole;

    public GameObject[] forbidUsing = new GameObject[4];
    public UITexture[] subItems = new UITexture[4];
    public GameObject[] forbidUsingTaboo = new GameObject[4];
    public UILabel[] forbidUsingHint = new UILabel[4];
    public GameObject[] changeItems = new GameObject[4];

    public UILabel lblTask1;
    public UILabel lblTask2;
    public UILabel lblTask3;
    public UILabel lblReward;

    void Awake()
    {
        base.Awake();
        btnStart = transform.Find("btnStart").gameObject;
        sprStart = transform.Find("btnStart").GetComponent<UISprite>();
        lblForBtn = transform.Find("lblForBtn").GetComponent<UILabel>();
        VIP = transform.Find("VIP").gameObject;
        getVIP = transform.Find("getVIP").gameObject;
        forbidClick = transform.Find("forbidClick").gameObject;
        lblRoleName = transform.Find("role/lblRoleName").GetComponent<UILabel>();
        texRole = transform.Find("role/texRole").GetComponent<UITexture>();
        for (int i = 0; i < 4; i++)
        {
            string slot = "weapons/weaponType" + (i + 1);
            forbidUsing[i] = transform.Find(slot + "/forbidUsing").gameObject;
            subItems[i] = transform.Find(slot + "/icon").GetComponent<UITexture>();
            forbidUsingTaboo[i] = transform.Find(slot + "/taboo").gameObject;
            forbidUsingHint[i] = transform.Find(slot + "/hint").GetComponent<UILabel>();
            changeItems[i] = transform.Find(slot + "/change").gameObject;
        }
        lblTask1 = transform.Find("task/lblTask1").GetComponent<UILabel>();
        lblTask2 = transform.Find("task/lblTask2").GetComponent<UILabel>();
        lblTask3 = transform.Find("task/lblTask3").GetComponent<UILabel>();
        lblReward = transform.Find("reward/lblReward").GetComponent<UILabel>();
        UIEventListener.Get(btnStart).onClick = OnClickStart;
        UIEventListener.Get(transform.Find("role").gameObject).onClick = OnClickRole;
    }

    // The hero opens the bag on its hero page.
    void OnClickRole(GameObject go)
    {
        UIBagCommonMgr.Instance.LoadUIFromRight(UIBagCommonMgr.ShowType.Role);
    }

    void OnClickStart(GameObject go)
    {
        SoundMgr.Instance.PlayClip("Click");
        if (GotoBattle != null)
        {
            GotoBattle();
        }
    }

    public void RefreshRoleInfo()
    {
        PlayerAttr attr = RoleMgr.Instance.GetEquipRole().GetPlayerConfigAttr();
        lblRoleName.text = attr.heroName;
        UIHelper.SetTexture(texRole, attr.pic, false);
    }

    /// <summary>
    /// Slot index is backpack * 2 + place, the order UILevelCommonMgr uses.
    /// </summary>
    public void RefreshWeaponInfo()
    {
        int index = 0;
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                GunData gData = GunMgr.Instance.GetEquipBagGun((GunMgr.BackpackId)i, (GunMgr.GunpLace)j);
                // A slot shows its gun, an emptied one nothing.
                subItems[index].gameObject.SetActive(gData != null && gData.WeaponConfig != null);
                if (gData != null && gData.WeaponConfig != null)
                {
                    UIHelper.SetTexture(subItems[index], gData.WeaponConfig.weaponPic, false);
                }
                index++;
            }
        }
    }

    public void RefreshTaskInfo(int levelID)
    {
        LevelAttr attr = DataCenter.Instance.LevelAttrDB[levelID];
        lblTask1.text = "1." + attr.mission1explain;
        lblTask2.text = "2." + attr.mission2explain;
        lblTask3.text = "3." + attr.mission3explain;
    }

    public void RefreshPVPTask(int levelID)
    {
        RefreshTaskInfo(levelID);
    }

    /// <summary>
    /// Lists the goods the level's drop rows (LevelAttr.gameDropId, comma separated) can give.
    /// </summary>
    public void RefreshRewardInfo(int levelID)
    {
        LevelAttr attr = DataCenter.Instance.LevelAttrDB[levelID];
        string text = string.Empty;
        if (!string.IsNullOrEmpty(attr.gameDropId))
        {
            string[] ids = attr.gameDropId.Split(',');
            for (int i = 0; i < ids.Length; i++)
            {
                int dropId;
                if (!int.TryParse(ids[i], out dropId))
                {
                    continue;
                }
                GameplayDrop drop = DataCenter.Instance.GameplayDropDB[dropId];
                if (drop == null)
                {
                    continue;
                }
                // A row's goods (of type drop.type) are a comma list, as the battle's drops read them; a dropped
                // gun's id packs its weapon's id (id / 1000) with its level and grade.
                foreach (string id in drop.id1.Split(','))
                {
                    int goodsId = int.Parse(id) / (drop.type == (int)GoodsFactory.Types.TFire_Gun ? 1000 : 1);
                    string goodsName = GoodsFactory.GetGoodsName(GoodsFactory.Goods(drop.type, goodsId));
                    text = string.IsNullOrEmpty(text) ? goodsName : text + " " + goodsName;
                }
            }
        }
        lblReward.text = text;
    }

    public void RefreshStringReward(string award)
    {
        lblReward.text = award;
    }

    /// <summary>
    /// The start button shows for a level that the tables hold.
    /// </summary>
    public void NeedShowFight(int levelID)
    {
        btnStart.SetActive(DataCenter.Instance.LevelAttrDB[levelID] != null);
    }
}
