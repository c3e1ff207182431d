/*
 * Holds the config tables as a singleton built on first use. Reading Instance the first time
 * creates it and runs Init, which opens an in-memory SQLite connection. For each table class, Init
 * executes the text resource named after the table and wraps the table in a ConfigDB that shares
 * that one connection. Every later lookup runs a query through those accessors.
 */
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// The config tables. On first use it opens an in-memory SQLite database and runs each table's
/// SQL text (Resources "Config/&lt;table&gt;": schema and rows), then serves each table through its
/// &lt;Name&gt;DB accessor.
/// </summary>
public class DataCenter
{
    private static DataCenter m_Instance;
    public static DataCenter Instance
    {
        get
        {
            // Init runs only on this first read; Client.Awake touches Instance through GetType so
            // the tables are built at start rather than mid-game.
            if (m_Instance == null)
            {
                m_Instance = new DataCenter();
                m_Instance.Init();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Kept open for the instance's lifetime, because an in-memory SQLite database exists only
    /// while its connection stays open; every accessor queries through this one connection.
    /// </summary>
    private SqliteConnection m_Connection;

    public ConfigDB<AccountInfo> AccountInfoDB { get; private set; }
    public ConfigDB<BossChallengeConfig> BossChallengeConfigDB { get; private set; }
    public ConfigDB<CommonConfig> CommonConfigDB { get; private set; }
    public ConfigDB<Cost> CostDB { get; private set; }
    public ConfigDB<DropConfig> DropConfigDB { get; private set; }
    public ConfigDB<EnemyAttr> EnemyAttrDB { get; private set; }
    public ConfigDB<EnemyCloseup> EnemyCloseupDB { get; private set; }
    public ConfigDB<EquipConfig> EquipConfigDB { get; private set; }
    public ConfigDB<Exchange> ExchangeDB { get; private set; }
    public ConfigDB<GameplayDrop> GameplayDropDB { get; private set; }
    public ConfigDB<Goods> GoodsDB { get; private set; }
    public ConfigDB<GuideAttr> GuideAttrDB { get; private set; }
    public ConfigDB<HonorShop> HonorShopDB { get; private set; }
    public ConfigDB<Items> ItemsDB { get; private set; }
    public ConfigDB<LevelAttr> LevelAttrDB { get; private set; }
    public ConfigDB<LevelEndless> LevelEndlessDB { get; private set; }
    public ConfigDB<ModeRule> ModeRuleDB { get; private set; }
    public ConfigDB<ModelRes> ModelResDB { get; private set; }
    public ConfigDB<PVPGrad> PVPGradDB { get; private set; }
    public ConfigDB<PVPGradReward> PVPGradRewardDB { get; private set; }
    public ConfigDB<PVPMate> PVPMateDB { get; private set; }
    public ConfigDB<PlayerAttr> PlayerAttrDB { get; private set; }
    public ConfigDB<Reward> RewardDB { get; private set; }
    public ConfigDB<TaskConfig> TaskConfigDB { get; private set; }
    public ConfigDB<TipsData> TipsDataDB { get; private set; }
    public ConfigDB<WeaponConfig> WeaponConfigDB { get; private set; }
    public ConfigDB<WeaponDataEnemy> WeaponDataEnemyDB { get; private set; }
    public ConfigDB<WeaponInitial> WeaponInitialDB { get; private set; }

    /// <summary>
    /// The hero the player has equipped.
    /// </summary>
    public PlayerDataComp GetPlayerDataComp()
    {
        // Hands off to RoleMgr and reads none of the config tables.
        return RoleMgr.Instance.GetEquipRole();
    }

    private void Init()
    {
        // ":memory:" gives this connection its own empty database, which Init fills from the
        // resources.
        m_Connection = new SqliteConnection("Data Source=:memory:");
        m_Connection.Open();
        // Each class's tableName names both the resource file and the SQL table that ConfigDB
        // queries, so they must match. For example, "Cost" loads Resources "Config/Cost" and then
        // selects from table Cost.
        AccountInfoDB = CreateTable<AccountInfo>(AccountInfo.tableName);
        BossChallengeConfigDB = CreateTable<BossChallengeConfig>(BossChallengeConfig.tableName);
        CommonConfigDB = CreateTable<CommonConfig>(CommonConfig.tableName);
        CostDB = CreateTable<Cost>(Cost.tableName);
        DropConfigDB = CreateTable<DropConfig>(DropConfig.tableName);
        EnemyAttrDB = CreateTable<EnemyAttr>(EnemyAttr.tableName);
        EnemyCloseupDB = CreateTable<EnemyCloseup>(EnemyCloseup.tableName);
        EquipConfigDB = CreateTable<EquipConfig>(EquipConfig.tableName);
        ExchangeDB = CreateTable<Exchange>(Exchange.tableName);
        GameplayDropDB = CreateTable<GameplayDrop>(GameplayDrop.tableName);
        GoodsDB = CreateTable<Goods>(Goods.tableName);
        GuideAttrDB = CreateTable<GuideAttr>(GuideAttr.tableName);
        HonorShopDB = CreateTable<HonorShop>(HonorShop.tableName);
        ItemsDB = CreateTable<Items>(Items.tableName);
        LevelAttrDB = CreateTable<LevelAttr>(LevelAttr.tableName);
        LevelEndlessDB = CreateTable<LevelEndless>(LevelEndless.tableName);
        ModeRuleDB = CreateTable<ModeRule>(ModeRule.tableName);
        ModelResDB = CreateTable<ModelRes>(ModelRes.tableName);
        PVPGradDB = CreateTable<PVPGrad>(PVPGrad.tableName);
        PVPGradRewardDB = CreateTable<PVPGradReward>(PVPGradReward.tableName);
        PVPMateDB = CreateTable<PVPMate>(PVPMate.tableName);
        PlayerAttrDB = CreateTable<PlayerAttr>(PlayerAttr.tableName);
        RewardDB = CreateTable<Reward>(Reward.tableName);
        TaskConfigDB = CreateTable<TaskConfig>(TaskConfig.tableName);
        TipsDataDB = CreateTable<TipsData>(TipsData.tableName);
        WeaponConfigDB = CreateTable<WeaponConfig>(WeaponConfig.tableName);
        WeaponDataEnemyDB = CreateTable<WeaponDataEnemy>(WeaponDataEnemy.tableName);
        WeaponInitialDB = CreateTable<WeaponInitial>(WeaponInitial.tableName);
    }

    private ConfigDB<T> CreateTable<T>(string tableName) where T : class, new()
    {
        // Resources.Load returns null when no asset sits at that path, so a missing table file
        // throws at sqlText.text below.
        TextAsset sqlText = Resources.Load<TextAsset>("Config/" + tableName);
        using (SqliteCommand command = m_Connection.CreateCommand())
        {
            // The whole text runs as one command, and Microsoft.Data.Sqlite executes its
            // statements in turn, so a file can hold its schema and its rows together.
            command.CommandText = sqlText.text;
            command.ExecuteNonQuery();
        }
        // The accessor keeps only the connection and the table name, so each lookup runs a fresh
        // select. For example, two reads of CostDB[3] give two separate row objects.
        return new ConfigDB<T>(m_Connection, tableName);
    }
}
