/*
 * Drives the hall, storage and bag screens as a new or early player. Each test seeds PlayerPrefs,
 * starts the server and the game, clicks through paths under the UI root, and checks what is shown
 * or what the managers hold. Won writes the cleared-level list for a player who has won the story
 * up to a given level, so screens that depend on progress appear. Several tests call StartGame a
 * second time, so the game reads the saved data again. This checks that a purchase, the menu state
 * or a countdown persists across a restart.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// A new player's hall and storage: the starter gun, the first PVP tap, the second backpack, the success panels, a
/// paid hero, the newcomer countdown across a restart and the battle's settings screen.
/// </summary>
public class NewPlayerTests : GameTest
{
    const string Root = "Client/UI Root/";
    const string Menu = Root + "MainMenu/";
    const string Store = Root + "Storage/";
    const string List = Store + "down_scrollview/down_grid/";

    /// <summary>
    /// GameObject.Find returns only active objects, so a hidden screen also counts as not shown.
    /// </summary>
    static bool Shown(string path) { return GameObject.Find(Root + path) != null; }

    /// <summary>
    /// The assert turns a missing label into a failure that names the path, instead of a null
    /// reference.
    /// </summary>
    static string Text(string path)
    {
        GameObject go = GameObject.Find(Root + path);
        Assert.True(go != null, "not shown: " + path);
        return go.GetComponent<UILabel>().text;
    }

    // A player who has won the story up to the level and picked a name.
    static void Won(int lastLevel)
    {
        // Ids are 110000 + chapter * 100 + n, for chapters 1 and 2 only. Each chapter stops at its
        // first id past lastLevel. For example, Won(110204) writes 110101 through 110105, then
        // 110201 through 110204, joined by commas.
        string levels = "";
        for (int chapter = 1; chapter <= 2; chapter++)
            for (int n = 1; n <= 5 && 110000 + chapter * 100 + n <= lastLevel; n++)
                levels += (levels.Length > 0 ? "," : "") + (110000 + chapter * 100 + n);
        PlayerPrefs.SetString("TFire_LevelPattern", levels);
        PlayerPrefs.SetString("TFire_NickName", "冷锋");
    }

    [Fact]
    public void TheStorageShowsTheStarterGunAsOwnedAndEquipped()
    {
        StartServer();
        StartGame();
        Click(Menu + "base/btn_weapon");

        // The starter gun 1101 sits in the equip bag and its list entry offers undress, so it is
        // equipped. Once selected, it offers no buy button because it is owned.
        Assert.True(Shown("Storage/EquipBag/1101"));
        Assert.True(Shown("Storage/down_scrollview/down_grid/1101/btn_undress"));
        Click(List + "1101");
        Assert.False(Shown("Storage/info/underInfo/btn_buy"));
    }

    [Fact]
    public void TheFirstPvpTapRunsTheGuide()
    {
        Won(110204);
        StartServer();
        StartGame();
        Click(Menu + "Container/btn_relax");

        // Both the level id and the active flag are awaited before the guide flag and the two
        // equipped guns are checked.
        RunUntil(() => LevelSys.Instance.GetCurLevelID() == 210301 && LevelSys.Instance.IsActive());
        Assert.True(GuideMgr.Instance.isPVPGuide);
        Assert.True(GunMgr.Instance.IsEquipGun(1101));
        Assert.True(GunMgr.Instance.IsEquipGun(1401));
    }

    [Fact]
    public void AnEmptySecondBackpackLeavesTheMenuWholeAcrossRestarts()
    {
        Won(110205);
        StartServer();
        StartGame();
        Click(Menu + "base/btn_weapon");
        // Opens the second backpack slot while it is empty, then leaves the storage screen.
        Click(Store + "EquipBag/bagGrid/1");
        Click(Store + "Top/btnReturn");
        Assert.True(Shown("MainMenu/Container/btn_relax/anim"));

        StartGame();
        Assert.True(Shown("MainMenu/Container/btn_relax/anim"));
        // After the restart the relax button keeps its animation child and shows no lock.
        Assert.False(Shown("MainMenu/Container/btn_relax/lock"));
    }

    [Fact]
    public void TheSuccessPanelShowsTheAdvancedGradeAndTheCraftedGun()
    {
        PlayerPrefs.SetString("TFire_Gold", "20000");
        // Seeds 5 of item 3002 and 30 of item 1103. The advance of gun 1101 and the craft of 1103
        // below both run on these.
        PlayerPrefs.SetString("TFire_Item", "{\"Datas\":[{\"ItemID\":3002,\"Number\":5},{\"ItemID\":1103,\"Number\":30}]}");
        StartServer();
        StartGame();
        Click(Menu + "base/btn_weapon");
        Click(List + "1101");
        Click(Store + "info/underInfo/afterBuy/advance/Abtn_noob");
        // The name and grade labels are joined with a space, so one assert checks both.
        Assert.Equal("加特林 2", Text("Storage/Success/lblName") + " " + Text("Storage/Success/lblGrade"));

        Click(Store + "Success");
        Click(Store + "info/tag/Close");
        Click(List + "1103");
        Click(Store + "info/underInfo/btn_create");
        // The crafted gun's grade is read back from GunMgr, so the panel is checked against
        // whatever grade crafting gave.
        GunData crafted = GunMgr.Instance.GetGunByWeaponID(1103);
        Assert.Equal("左轮 " + crafted.WeaponQualityGrade, Text("Storage/Success/lblName") + " " + Text("Storage/Success/lblGrade"));
    }

    const string Bag = "BagCommon/scrollview/grid/";

    /// <summary>
    /// Restarts the game each time, so PlayerPrefs changed before the call are read afresh. It then
    /// reaches the bag's hero page through the first story level's preparation screen.
    /// </summary>
    void OpenTheBagsHeroPage()
    {
        StartGame();
        Click(Menu + "Container/btn_story");
        Click(Root + "StoryLevel/Grid/110101");
        Click(Root + "StoryCommon/role");
    }

    [Fact]
    public void AHeroPricedInMoneyIsOwnedOncePaidAndKept()
    {
        StartServer();
        OpenTheBagsHeroPage();
        Assert.False(Shown(Bag + "1003/sprFor"));

        // The payment stub is told to answer "paid" before the buy click, so the purchase
        // completes at once.
        ChannelSdk.Payment.AnswerPaid(true);
        Click(Root + Bag + "1003/btnBuy");
        Assert.True(Shown(Bag + "1003/btn_dress"));
        // After a restart the role must still be owned, which shows the purchase was saved.
        StartGame();
        Assert.True(RoleMgr.Instance.HaveRole(1003));
    }

    [Fact]
    public void AHeroPricedInDiamondsIsRefusedWithTooFewAndBoughtWithThem()
    {
        StartServer();
        // Hero 1002 costs 300 diamonds, since 400 leaves 100 below. 299 is one short, so the buy
        // is refused and its button stays.
        PlayerPrefs.SetString("TFire_Diamond", "299");
        OpenTheBagsHeroPage();
        Click(Root + Bag + "1002/btnBuy");
        Assert.Equal("钻石不足", Text("Tip"));
        Assert.True(Shown(Bag + "1002/btnBuy"));

        PlayerPrefs.SetString("TFire_Diamond", "400");
        OpenTheBagsHeroPage();
        Click(Root + Bag + "1002/btnBuy");
        Assert.True(Shown(Bag + "1002/btn_dress"));
        Assert.Equal(100, CurrencyMgr.Instance.Diamond);
    }

    [Fact]
    public void TheNewcomerCountdownSurvivesARestart()
    {
        StartServer();
        StartGame();
        // Claiming the newcomer gift starts the countdown that must outlive the restart below.
        Click(Menu + "GiftGrid/btnNewComer");
        RunUntil(() => Shown("Reward"));
        Click(Root + "Reward/btnClose");

        StartGame();
        Run(2f);
        string remain = Text("MainMenu/GiftGrid/btnNewComer/lblRemainTime");
        // The labels are zero-padded HH:MM:SS, so ordinal comparison orders them like times. The
        // remaining time must lie strictly between nine and ten minutes, and the red dot must be
        // gone.
        Assert.True(string.CompareOrdinal(remain, "00:09:00") > 0 && string.CompareOrdinal(remain, "00:10:00") < 0, remain);
        Assert.False(Shown("MainMenu/GiftGrid/btnNewComer/Dot"));
    }

    [Fact]
    public void TheBattlesSettingsButtonOpensAndClosesItsScreen()
    {
        Won(110204);
        StartServer();
        StartGame();
        // The hall pops up the day's red packet, and the sign-in once it is closed.
        RunUntil(() => Shown("ActiveSignInDrawInfo"));
        Click(Root + "ActiveSignInDrawInfo/BClose");
        RunUntil(() => Shown("Sign"));
        Click(Menu + "Container/btn_relax");
        RunUntil(() => Shown("Battle/btn_setting"));
        // Entering battle while the sign-in screen is open leaves it closed.
        Assert.False(Shown("Sign"));

        Click(Root + "Battle/btn_setting");
        Assert.True(Shown("Setting"));
        Click(Root + "Setting/btnReturn");
        Assert.False(Shown("Setting"));
    }
}
