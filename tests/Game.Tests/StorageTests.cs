/*
 * Seeds a player save through PlayerPrefs, starts server and game, clicks through the weapon
 * storage, the role screen and a story level's preparation screen by full hierarchy path, and
 * checks labels, sprites, currency, GunMgr state and payment requests. Saved must run before
 * StartGame or OpenStorage, since the game reads the save at start-up. Unlike the other test
 * classes, Store, Info, List and Bag already include Root, so Text and Shown here take full paths.
 * Weapons are named by their id in the grids, which is how rows and equip tiles are addressed.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The weapon storage, the bag panel of a level's preparation screen and the role screen, driven from the main menu.
/// </summary>
public class StorageTests : GameTest
{
    const string Root = "Client/UI Root/";
    const string Store = Root + "Storage/";
    /// <summary>
    /// The lower part of the selected gun's info panel: price, buy, upgrade and crafting controls.
    /// </summary>
    const string Info = Store + "info/underInfo/";
    /// <summary>
    /// The weapon list, whose rows are named after weapon ids such as 1101.
    /// </summary>
    const string List = Store + "down_scrollview/down_grid/";

    // A saved player: the guns owned (weapon id, level; the first is equipped) and the gold held.
    void Saved(int gold, params int[] guns)
    {
        string datas = "";
        for (int i = 0; i < guns.Length; i += 2)
        {
            // Quality and grade are copied from the weapon's config, so the saved guns match what
            // the game would create.
            WeaponConfig w = DataCenter.Instance.WeaponConfigDB[guns[i]];
            datas += (i > 0 ? "," : "") + "{\"UniqueID\":" + (i / 2 + 1) + ",\"WeaponID\":" + guns[i] + ",\"Level\":" + guns[i + 1]
                + ",\"Quality\":" + w.weaponOrder + ",\"QualityGrade\":" + w.weaponQuality + ",\"State\":" + (i == 0 ? "true" : "false") + "}";
        }
        // Written as the full gun save, replacing any gun data already set.
        PlayerPrefs.SetString("TFire_Gun", "{\"Datas\":[" + datas + "]}");
        PlayerPrefs.SetString("TFire_Gold", gold.ToString());
    }

    void OpenStorage()
    {
        // Whatever save the test has written must already be in place here.
        StartServer();
        StartGame();
        Click(Root + "MainMenu/base/btn_weapon");
    }

    static string Text(string path)
    {
        GameObject go = GameObject.Find(path);
        // Failing here names the missing path instead of ending in a null reference on
        // GetComponent.
        Assert.True(go != null, "not shown: " + path);
        return go.GetComponent<UILabel>().text;
    }

    static bool Shown(string path) { return GameObject.Find(path) != null; }

    [Fact]
    public void StorageListsTheGunsOfTheSelectedTypeWithNamesAndPrices()
    {
        OpenStorage();
        Assert.Equal("加特林", Text(List + "1101/lbl_name"));
        // The first type tab lists 11xx guns only, so 1201 is absent until tab 2 is chosen.
        Assert.False(Shown(List + "1201"));

        Click(Store + "up_grid/2");
        Assert.Equal("M249", Text(List + "1201/lbl_name"));
        Assert.Equal("MG42", Text(List + "1202/lbl_name"));
        Assert.Equal("火神", Text(List + "1203/lbl_name"));
        Assert.False(Shown(List + "1101"));

        Click(List + "1202");
        // 1202 is priced in gold and shows the buy button, since this save owns no guns.
        Assert.Equal("3000", Text(Info + "price/lbl_num"));
        Assert.True(Shown(Info + "price/spr_gold"));
        Assert.True(Shown(Info + "btn_buy"));
        // The info panel is closed before the next row is picked.
        Click(Store + "info/tag/Close");
        Click(List + "1203");
        // 1203 is priced in diamonds.
        Assert.Equal("200", Text(Info + "price/lbl_num"));
        Assert.True(Shown(Info + "price/spr_diamond"));
    }

    [Fact]
    public void ClickingAnOwnedGunShowsItsLevelAndStats()
    {
        Saved(0, 1101, 3);
        OpenStorage();
        Click(List + "1101");

        GunData gun = GunMgr.Instance.GetGunByWeaponID(1101);
        Assert.Equal("Lv.3", Text(Store + "show_item/bg_level/lbl_levelup"));
        // Expected values are read from the gun's own data, so only the panel's display of them is
        // being tested.
        Assert.Equal(gun.curCombatPower.ToString(), Text(Store + "show_item/bg_fight/lbl_fight"));
        Assert.Equal(gun.curAttr.firePower.ToString(), Text(Store + "info/attr/attr0/lbl_level"));
        Assert.Equal(gun.maxAttr.firePower.ToString(), Text(Store + "info/attr/attr0/lbl_max"));
        Assert.Equal(gun.curAttr.magazineSize.ToString(), Text(Store + "info/attr/attr1/lbl_level"));
        Assert.True(Shown(Info + "afterBuy/levelup/Ubtn_noob"));
        // An owned gun shows the upgrade button and no buy button.
        Assert.False(Shown(Info + "btn_buy"));
    }

    [Fact]
    public void BuyingAGoldGunSpendsTheGoldAndTheGunStaysOwnedAfterARestart()
    {
        Saved(5000);
        OpenStorage();
        Click(List + "1102");
        Click(Info + "btn_buy");

        // 5000 minus the 3000 price leaves 2000.
        Assert.Equal(2000, CurrencyMgr.Instance.Gold);
        Assert.True(GunMgr.Instance.HaveGun(1102));
        Assert.Equal("Lv.1", Text(Store + "show_item/bg_level/lbl_levelup"));
        Assert.False(Shown(Info + "btn_buy"));

        // Restarting reloads from the save; the dress button shows the gun is owned but not
        // equipped, and gold is still 2000.
        StartGame();
        Click(Root + "MainMenu/base/btn_weapon");
        Assert.True(Shown(List + "1102/btn_dress"));
        Assert.Equal(2000, CurrencyMgr.Instance.Gold);
    }

    [Fact]
    public void BuyingWithTooLittleGoldIsRefusedAndSpendsNothing()
    {
        // 2999 is one below the price of 3000, so the purchase is refused.
        Saved(2999);
        OpenStorage();
        Click(List + "1102");
        Click(Info + "btn_buy");

        Assert.Equal("金币不足", Text(Root + "Tip"));
        Assert.Equal(2999, CurrencyMgr.Instance.Gold);
        Assert.False(GunMgr.Instance.HaveGun(1102));
        Assert.True(Shown(Info + "btn_buy"));
    }

    [Fact]
    public void RealMoneyGunGoesToThePaymentAndIsRefusedUnpaid()
    {
        Saved(5000);
        OpenStorage();
        Click(List + "1104");
        Assert.True(Shown(Info + "price/spr_RMB"));
        Click(Info + "btn_buy");

        // The request is recorded but unpaid, so neither the gun nor any gold changes hands.
        Assert.Equal(3104, ChannelSdk.Payment.Requests[ChannelSdk.Payment.Requests.Count - 1]);
        Assert.False(GunMgr.Instance.HaveGun(1104));
        Assert.Equal(5000, CurrencyMgr.Instance.Gold);
    }

    [Fact]
    public void UpgradingRaisesTheLevelAndSpendsTheCost()
    {
        Saved(1000, 1101, 1);
        OpenStorage();
        Click(List + "1101");
        // The cost is read before the tap because it depends on the gun's current level.
        int cost = GunMgr.Instance.GetGunByWeaponID(1101).LevelUpCostNum;
        Click(Info + "afterBuy/levelup/Ubtn_noob");

        Assert.Equal("Lv.2", Text(Store + "show_item/bg_level/lbl_levelup"));
        Assert.Equal(1000 - cost, CurrencyMgr.Instance.Gold);
        // The new level is written back to the gun save, not only shown.
        Assert.Contains("\"Level\":2", PlayerPrefs.GetString("TFire_Gun"));
    }

    [Fact]
    public void OneKeyMaxLevelGoesToThePaymentAndRaisesTheGunOnlyWhenPaid()
    {
        Saved(0, 1101, 1);
        OpenStorage();
        Click(List + "1101");
        Click(Info + "afterBuy/levelup/Ubtn_RMBer");
        // The first tap only sends a payment request; without a paid answer the level stays at 1.
        Assert.Equal(GameGoodsID.MaxGunLevel, ChannelSdk.Payment.Requests[ChannelSdk.Payment.Requests.Count - 1]);
        Assert.Equal("Lv.1", Text(Store + "show_item/bg_level/lbl_levelup"));

        ChannelSdk.Payment.AnswerPaid(true);
        Click(Info + "afterBuy/levelup/Ubtn_RMBer");
        // Once paid, the gun jumps straight to level 40 and the max sprite replaces the upgrade
        // controls.
        Assert.Equal("Lv.40", Text(Store + "show_item/bg_level/lbl_levelup"));
        Assert.True(Shown(Info + "afterBuy/spr_max"));
    }

    [Fact]
    public void FragmentsShowTheirCountAndCraftingSpendsThemAndEquipsOnConfirm()
    {
        Saved(0, 1101, 1);
        // 35 fragments of 1103 against a crafting cost of 30, as the piece panel shows.
        PlayerPrefs.SetString("TFire_Item", "{\"Datas\":[{\"ItemID\":1103,\"Number\":35}]}");
        OpenStorage();
        Click(List + "1103");
        Assert.Equal("35", Text(Info + "upMat/slider/lbl_left"));
        Click(Info + "upMat/btn_add");
        Assert.Equal("左轮 35/30", Text(Root + "Piece/lblName") + " " + Text(Root + "Piece/lblCount"));
        Click(Root + "Piece/btnReturn");
        Click(Info + "btn_create");

        Assert.True(GunMgr.Instance.HaveGun(1103));
        // Crafting spends 30, leaving 35 - 30 = 5.
        Assert.Equal(5, ItemMgr.Instance.GetItemNum(1103));
        Assert.Equal("是否装备武器?", Text(Root + "BuyConfirm/lblContent"));
        Click(Root + "BuyConfirm/btnOk");
        Assert.False(Shown(Root + "BuyConfirm"));
        Assert.True(Shown(Store + "EquipBag/1103"));
    }

    [Fact]
    public void EquippingAGunPutsItInTheBackpackTile()
    {
        Saved(0, 1101, 1, 1102, 4);
        OpenStorage();
        Assert.True(Shown(Store + "EquipBag/1101"));
        // Equipping 1102 replaces 1101 in the equipped tile.
        Click(List + "1102/btn_dress");

        // The name and level are separated by two spaces.
        Assert.Equal("沙漠之鹰  Lv.4", Text(Store + "EquipBag/1102/lbl_name"));
        // The tile shows the gun's rank and type, and, below the top grade, its material for the next grade.
        Assert.Equal("c", GameObject.Find(Store + "EquipBag/1102/spr_level").GetComponent<UISprite>().spriteName);
        Assert.Equal("tu", GameObject.Find(Store + "EquipBag/1102/spr_type").GetComponent<UISprite>().spriteName);
        // The two slider labels are joined here with a slash.
        Assert.Equal("0/5", Text(Store + "EquipBag/1102/mat/slider/lbl_left") + "/" + Text(Store + "EquipBag/1102/mat/slider/lbl_right"));
        Assert.False(Shown(Store + "EquipBag/1101"));
        Assert.True(Shown(List + "1102/btn_undress"));
        Assert.True(GunMgr.Instance.IsEquipGun(1102));
    }

    [Fact]
    public void SwitchingToTheLockedSecondBackpackShowsTheUnlockTip()
    {
        OpenStorage();
        // This save has no story progress, so the second bag stays locked.
        Click(Store + "EquipBag/bagGrid/1");

        Assert.Equal("通关2-5解锁", Text(Root + "Tip"));
        // The selection is refused outright: the current bag and both toggles keep their state.
        Assert.Equal(GunMgr.BackpackId.B_No1, GunMgr.Instance.m_curEquipBag);
        Assert.True(GameObject.Find(Store + "EquipBag/bagGrid/0").GetComponent<UIToggle>().value);
        Assert.False(GameObject.Find(Store + "EquipBag/bagGrid/1").GetComponent<UIToggle>().value);
    }

    [Fact]
    public void RoleScreenSelectsAHeroAndReturnsToTheMainMenu()
    {
        StartServer();
        StartGame();
        Click(Root + "MainMenu/base/btn_role");
        const string Role = Root + "Role/roleInfo/";
        Assert.Equal("杰克", Text(Role + "lblName"));
        Assert.Equal("莉莉", Text(Role + "rolelist/down_scrollview/down_grid/1002/lblName"));

        Click(Role + "rolelist/down_scrollview/down_grid/1002");
        Assert.Equal("莉莉", Text(Role + "lblName"));

        Click(Root + "Role/btnReturn");
        // Returning destroys or hides the role screen, so Find no longer reaches it.
        Assert.False(Shown(Root + "Role"));
        Assert.True(Shown(Root + "MainMenu/base/btn_role"));
    }

    // The preparation screen of the first story level, from the main menu's story button.
    void PreparationScreen()
    {
        StartServer();
        StartGame();
        // Assumes the first story level 110101 is reachable from this save.
        Click(Root + "MainMenu/Container/btn_story");
        Click(Root + "StoryLevel/Grid/110101");
    }

    const string Bag = Root + "BagCommon/scrollview/grid/";

    [Fact]
    public void BagPanelListsTheGunsOfATypeEquippedFirstAndEquipsOne()
    {
        Saved(0, 1101, 1, 1102, 1);
        PreparationScreen();
        Click(Root + "StoryCommon/weapons/weaponType1");

        Assert.Equal("突击枪", Text(Root + "BagCommon/lblTitle"));
        Transform grid = GameObject.Find(Bag).transform;
        // The equipped gun comes first, then the other owned gun, then guns not owned, in the
        // given order.
        string[] order = { "1101", "1102", "1106", "1105" };
        for (int i = 0; i < order.Length; i++) Assert.Equal(order[i], grid.GetChild(i).name);
        Assert.Equal("加特林  Lv.1", Text(Bag + "1101/lbl_name"));
        Assert.True(Shown(Bag + "1101/btn_undress"));
        Assert.True(Shown(Bag + "1106/btnBuy") || Shown(Bag + "1106/sprFor"));

        Click(Bag + "1102/btn_dress");
        Assert.True(GunMgr.Instance.IsEquipGun(1102));
        Assert.True(Shown(Bag + "1102/btn_undress"));
        Assert.True(Shown(Bag + "1101/btn_dress"));
        // Equipping 1102 does not reorder the open list: 1101 keeps its first place.
        Assert.Equal("1101", grid.GetChild(0).name);
        // The preparation slot's icon follows the gun just equipped.
        Assert.Equal("weapon_1102", GameObject.Find(Root + "StoryCommon/weapons/weaponType1/icon").GetComponent<UITexture>().mainTexture.name);
    }

    [Fact]
    public void AGunEquippedFromTheBagShowsInItsEmptyPreparationSlot()
    {
        Saved(0, 1101, 1, 1201, 1);
        PreparationScreen();
        // With no type-2 gun equipped, the slot has no active icon.
        Assert.False(Shown(Root + "StoryCommon/weapons/weaponType2/icon"));
        Click(Root + "StoryCommon/weapons/weaponType2");
        Click(Bag + "1201/btn_dress");

        Assert.Equal("weapon_1201", GameObject.Find(Root + "StoryCommon/weapons/weaponType2/icon").GetComponent<UITexture>().mainTexture.name);
    }

    [Fact]
    public void AHeroEquippedFromThePreparationScreenIsTheOneInBattle()
    {
        // The role save is seeded so that hero 1002 can be equipped from the bag.
        PlayerPrefs.SetString("TFire_Role", "1001|1001,1002");
        PreparationScreen();
        Click(Root + "StoryCommon/role");
        Click(Bag + "1002/btn_dress");
        Assert.Equal("莉莉", Text(Root + "StoryCommon/role/lblRoleName"));
        Click(Root + "BagCommon/btnReturn");
        Click(Root + "StoryCommon/btnStart");
        // The battle has started once its weapon display exists.
        PlayUntil(() => Shown(Root + "Battle/weapon"));

        Assert.Equal("莉莉", Text(Root + "Battle/player_status/name"));
        // The hp label ends with the chosen hero's maximum, so only its end is compared.
        Assert.EndsWith("/572", Text(Root + "Battle/player_status/hp"));
    }

    [Fact]
    public void ALevelStartedFromANewSecondBackpackIsFoughtWithTheStarterGun()
    {
        // Past the story the second bag is unlocked, unlike in the locked-bag test.
        SavedPastTheStory();
        PreparationScreen();
        Click(Root + "StoryCommon/weapons/weaponType3");
        Click(Root + "BagCommon/btnReturn");
        // A new bag holds the starter gun 1101, which then fights the level.
        Assert.Equal("weapon_1101", GameObject.Find(Root + "StoryCommon/weapons/weaponType3/icon").GetComponent<UITexture>().mainTexture.name);
        Click(Root + "StoryCommon/btnStart");
        PlayUntil(() => Shown(Root + "Battle/weapon"), 10f);

        Assert.Equal("加特林", Text(Root + "Battle/weapon/name"));
    }

    [Fact]
    public void SwitchingBagsOnThePreparationScreenShowsTheNewBagsCombat()
    {
        SavedPastTheStory();
        // The save has two guns; bag 0 holds 1101 and 1202, and no other bag is saved.
        PlayerPrefs.SetString("TFire_Gun", "{\"Datas\":[{\"UniqueID\":1,\"WeaponID\":1101,\"Level\":1,\"Quality\":1,\"QualityGrade\":1,\"State\":true},{\"UniqueID\":2,\"WeaponID\":1202,\"Level\":1,\"Quality\":2,\"QualityGrade\":2}],"
            + "\"Backpack\":[{\"ID\":0,\"Backpack\":[{\"Key\":0,\"Value\":1101},{\"Key\":1,\"Value\":1202}]}],\"curUseBackpack\":0,\"isArchive\":true}");
        PreparationScreen();
        // The combat figure of the first bag is kept for comparison after switching back.
        string bag1 = Text(Root + "StoryLevel/lblCombat");
        Click(Root + "StoryCommon/weapons/weaponType3");
        Click(Root + "BagCommon/btnReturn");

        // The new bag's combat equals that of 1101 alone.
        Assert.Equal(GunMgr.Instance.GetGunByWeaponID(1101).curCombatPower.ToString(), Text(Root + "StoryLevel/lblCombat"));
        Click(Root + "StoryCommon/weapons/weaponType1");
        Assert.Equal(bag1, Text(Root + "StoryLevel/lblCombat"));
    }

    [Fact]
    public void SwitchingBagsShowsTheNewBagsCombatAndEmptiesTheSubTile()
    {
        SavedPastTheStory();
        // Saved comes after SavedPastTheStory and rewrites the gun save it may have set.
        Saved(0, 1101, 1, 1201, 1);
        OpenStorage();
        Click(Store + "up_grid/2");
        Click(List + "1201/btn_dress");
        // The second bag takes neither 1201 nor its slot, so that tile's labels are empty.
        Click(Store + "EquipBag/bagGrid/1");

        Assert.Equal(GunMgr.Instance.GetGunByWeaponID(1101).curCombatPower.ToString(), Text(Store + "Top/lblCombat"));
        Assert.Equal("", Text(Store + "EquipBag/1201/lbl_name"));
        Assert.Equal("", Text(Store + "EquipBag/1201/lbl_fight"));
    }

    [Fact]
    public void BagHeroPageShowsMaxForAnOwnedHeroWhoseTalentsCannotRise()
    {
        PreparationScreen();
        Click(Root + "StoryCommon/role");

        Assert.Equal("角色库", Text(Root + "BagCommon/lblTitle"));
        // The hero page shows no type tabs, which the gun pages use.
        Assert.False(Shown(Root + "BagCommon/up_grid"));
        // Hero 1001 is owned with no talent left to raise, so it shows the max sprite instead of
        // the strengthen button.
        Assert.True(Shown(Bag + "1001/sprMax"));
        Assert.False(Shown(Bag + "1001/btnStrengthen"));
        Assert.False(Shown(Bag + "1002/sprMax"));
        // Hero 1002 is not owned, so it offers a buy button.
        Assert.True(Shown(Bag + "1002/btnBuy"));
    }
}
