using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's data as the start leaves it: config tables, currencies, the player's guns (GunMgr) and items (ItemMgr),
/// kept in PlayerPrefs across a restart over the same folder.
/// </summary>
public class DataTests : GameTest
{
    /// <summary>
    /// Weapon and goods ids used throughout. The first test shows that buying goods 3201 adds
    /// weapon 1201.
    /// </summary>
    const int M249 = 1201, M249Goods = 3201, M870 = 1401, Medkit = 1001;

    /// <summary>
    /// Every purchase here is made from the weapon window's SDK position.
    /// </summary>
    static int Position { get { return SdkSys.GetSDKPosition(SdkSys.SDKPosition.weaponWindow); } }

    [Fact]
    public void BoughtUpgradedAndEquippedGunIsThereAfterRestart()
    {
        StartGame();
        CurrencyMgr.Instance.AddGold(5000);

        BuyMgr.Instance.Buy(M249Goods, Position, 0);   // the storage screen's buy: goods 3201 costs 1000 gold
        Assert.Equal(4000, CurrencyMgr.Instance.Gold);
        GunData gun = GunMgr.Instance.GetGunByWeaponID(M249);
        Assert.NotEqual(0, gun.UniqueID);

        int cost = gun.LevelUpCostNum, power = gun.curCombatPower;
        Assert.True(GunMgr.Instance.CanUpgradeGun(gun.UniqueID));   // then as the upgrade button does
        // The test spends the gold itself. The 4000 - cost checks below then allow only this one
        // spend, so UpgradeGun must not also take gold.
        CurrencyMgr.Instance.UseGold(cost);
        GunMgr.Instance.UpgradeGun(gun.UniqueID);
        GunMgr.Instance.ReplaceGun(gun.UniqueID);                   // and the dress button
        Assert.Equal(4000 - cost, CurrencyMgr.Instance.Gold);
        Assert.True(gun.curCombatPower > power);
        power = gun.curCombatPower;

        // A second start reloads everything from PlayerPrefs, so each check after it reads saved
        // state.
        StartGame();

        GunData again = GunMgr.Instance.GetGunByWeaponID(M249);
        Assert.Equal(gun.UniqueID, again.UniqueID);
        // One upgrade from the starting level gives 2.
        Assert.Equal(2, again.WeaponLv);
        Assert.Equal(power, again.curCombatPower);
        // Assert.Same means that both equip lookups must return the very GunData object that
        // GetGunByWeaponID returns.
        Assert.Same(again, GunMgr.Instance.GetCurEquipBagGun(GunMgr.GunpLace.E_SubgroupGun));
        Assert.Same(again, GunMgr.Instance.GetEquipGunByType(GunMgr.GunType.Gravity));
        Assert.Equal(4000 - cost, CurrencyMgr.Instance.Gold);
    }

    [Fact]
    public void BackpackHoldingOnlyASecondaryGunLoadsAfterRestart()
    {
        PlayerPrefs.SetString("TFire_LevelPattern", "110205");   // level 2-5 won: backpack 2 is open
        // As an earlier build left it: backpack 2 in use with only the shotgun (a switch now gives it the starter gun).
        PlayerPrefs.SetString("TFire_Gun", "{\"Datas\":[{\"UniqueID\":1,\"WeaponID\":1101,\"Level\":1},{\"UniqueID\":2,\"WeaponID\":" + M870
            + ",\"Level\":1}],\"Backpack\":[{\"ID\":0,\"Backpack\":[{\"Key\":0,\"Value\":1101}]},{\"ID\":1,\"Backpack\":[{\"Key\":1,\"Value\":" + M870 + "}]}],\"curUseBackpack\":1,\"isArchive\":true}");
        StartGame();

        // Backpack 1 stays current even though it holds no primary gun.
        Assert.Equal(1, GunMgr.Instance.m_curEquipBagId);
        // The shotgun loads into the Sniper slot, and the Regula slot stays empty rather than
        // being filled on load.
        Assert.Equal(M870, GunMgr.Instance.GetEquipGunByType(GunMgr.GunType.Sniper).WeaponID);
        Assert.Null(GunMgr.Instance.GetEquipGunByType(GunMgr.GunType.Regula));
    }

    [Fact]
    public void ItemsAreAddedUsedAndKeptAcrossRestart()
    {
        StartGame();
        GoodsFactory.AddGoods(new[] { GoodsFactory.Goods((int)GoodsFactory.Types.TFire_Item, Medkit) });
        ItemMgr.Instance.AddItem(Medkit, 2);

        // The bag holds one medkit more than added. Using 2 of 3 leaves 1, so the second use of 2
        // is refused and takes nothing.
        Assert.True(ItemMgr.Instance.UseItem(Medkit, 2));
        Assert.False(ItemMgr.Instance.UseItem(Medkit, 2));
        Assert.Equal(1, ItemMgr.Instance.GetItemNum(Medkit));
        StartGame();

        Assert.Equal(1, ItemMgr.Instance.GetItemNum(Medkit));
        // The last medkit stays equipped across a restart. Using it clears the equipped item and
        // leaves a count of 0.
        Assert.Equal(Medkit, ItemMgr.Instance.GetEquipItem().ID);
        Assert.True(ItemMgr.Instance.UseItem(Medkit, 1));
        Assert.Null(ItemMgr.Instance.GetEquipItem());
        Assert.Equal(0, ItemMgr.Instance.GetItemNum(Medkit));
    }

    [Fact]
    public void ShortPaymentsAreRefusedAndAnAdvanceSpendsItemsAndGold()
    {
        StartGame();
        // With no gold the buy is refused and no gun is added.
        BuyMgr.Instance.Buy(M249Goods, Position, 0);   // no gold: refused, nothing owned
        Assert.False(GunMgr.Instance.HaveGun(M249));
        GunData gun = GunMgr.Instance.AddGun(M249, 1, 1, 1);
        CurrencyMgr.Instance.AddGold(1500);
        ItemMgr.Instance.AddItem(3002, 4);                         // grade 1 to 2 needs 5 stones and 1000 gold
        Assert.False(GunMgr.Instance.PremiumGun(gun.UniqueID));

        ItemMgr.Instance.AddItem(3002, 3);
        // The refused attempt above took nothing. 4 + 3 stones less 5 leaves 2, and 1500 gold less
        // 1000 leaves 500.
        Assert.True(GunMgr.Instance.PremiumGun(gun.UniqueID));
        Assert.Equal(2, gun.WeaponQualityGrade);
        Assert.Equal(2, ItemMgr.Instance.GetItemNum(3002));
        Assert.Equal(500, CurrencyMgr.Instance.Gold);
        // An unknown id is refused, and the ItemsDB indexer returns null for it rather than
        // throwing.
        Assert.False(ItemMgr.Instance.UseItem(424242, 1));          // an unknown item id
        Assert.Null(DataCenter.Instance.ItemsDB[424242]);
    }

    [Fact]
    public void CraftingDoesNotStopLaterPurchasesBeingCounted()
    {
        StartGame();
        ItemMgr.Instance.AddItem(1202, 30);
        // A crafted gun is not a purchase, so the guide buy counter stays at 0. The real buy below
        // must still raise it to 1.
        Assert.True(GunMgr.Instance.CompoundGun(1202));
        Assert.Equal(0, PlayerPrefs.GetInt("TFire_GuideBuyGunTimes", 0));

        CurrencyMgr.Instance.AddGold(1000);
        // 1000 gold is exactly the price of goods 3201.
        BuyMgr.Instance.Buy(M249Goods, Position, 0);

        Assert.True(GunMgr.Instance.HaveGun(M249));
        Assert.Equal(1, PlayerPrefs.GetInt("TFire_GuideBuyGunTimes", 0));
    }

    [Fact]
    public void OneKeyMaxSavesTheFullLevelAndGrade()
    {
        StartGame();
        GunData gun = GunMgr.Instance.AddGun(1202, 3, 2, 2);

        GunMgr.Instance.UpgradeGunToMax(gun.UniqueID);
        GunMgr.Instance.PremiumGunToMax(gun.UniqueID);

        Assert.True(GunMgr.Instance.isMaxAll(gun.UniqueID));
        // The saved JSON must hold the max level and the max grade, with Quality unchanged. Field
        // order matters because the match is on the raw string.
        Assert.Contains("\"WeaponID\":1202,\"Level\":" + gun.WeaponMaxLv + ",\"Quality\":2,\"QualityGrade\":" + gun.WeaponMaxQualityGrade, PlayerPrefs.GetString("TFire_Gun"));
    }

    [Fact]
    public void ClearingAnItemZeroesItsStoredCount()
    {
        StartGame();
        ItemMgr.Instance.AddItem(Medkit, -2);
        // Without the clear, the -2 would still count against the 3 added.
        ItemMgr.Instance.ClearLocalData(Medkit);
        ItemMgr.Instance.AddItem(Medkit, 3);

        Assert.Equal(3, ItemMgr.Instance.GetItemNum(Medkit));
    }

    [Fact]
    public void BattlePickupAfterTheBagWasClearedIsCounted()
    {
        StartGame();
        ItemMgr.Instance.InitBattleItemBag();
        ItemMgr.Instance.AddBattleItem(Medkit);
        // The bag is cleared after one pickup, and a pickup after the clear must still count.
        ItemMgr.Instance.ClearBattleItemBag();

        ItemMgr.Instance.AddBattleItem(Medkit);

        // One pickup gives exactly one use. The second use is refused.
        Assert.Equal(1, ItemMgr.Instance.GetBattleItemNum(Medkit));
        Assert.True(ItemMgr.Instance.UseBattleItem(Medkit));
        Assert.False(ItemMgr.Instance.UseBattleItem(Medkit));
    }

    [Fact]
    public void EquipConfigQueryReturnsTheRowsOfItsTypeAndLevel()
    {
        StartGame();

        List<EquipConfig> rows = new EquipModel().QueryEquipConfig(1, 2);

        // Exactly two config rows have type 1 and level 2.
        Assert.Equal(2, rows.Count);
        Assert.All(rows, r => Assert.True(r.type == 1 && r.level == 2));
    }
}
