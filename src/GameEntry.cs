/*
 * Acts as the game's static service locator and lifecycle hook. On Start it caches every built-in
 * framework component, then the game's own components, into static properties so any script can
 * reach them as GameEntry.X. Event must be cached before the scene-load subscription that follows.
 * Player progress lives in the static playerData, which LoadPlayerData reads from PlayerPrefs and
 * SavePlayerData writes back. Pausing saves progress and resuming shows offline profit. Quitting
 * shuts the current game down and then makes a final save of player data and settings.
 */
using System;
using GameFramework.Event;
using Umeng;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityGameFramework.Runtime;
using FrameworkEntry = UnityGameFramework.Runtime.GameEntry;
using Restaurant;
using Restaurant.Game;
using Utility = GameFramework.Utility;

public class GameEntry : MonoBehaviour
{
    //设置摄像机
    public Camera entryCamera;
    /// <summary>
    /// Shared save state for the whole game. It stays null until LoadPlayerData runs, and
    /// SavePlayerData serializes whatever it holds.
    /// </summary>
    public static PlayerData playerData;
    private static ShopComponent shop;
    public static AchievementComponent Achievement;
    private static CardComponent card;

    public static BaseComponent Base { get; private set; }
    public static ConfigComponent Config { get; private set; }
    public static DataNodeComponent DataNode { get; private set; }
    public static DataTableComponent DataTable { get; private set; }
    public static DebuggerComponent Debugger { get; private set; }
    public static DownloadComponent Download { get; private set; }
    public static EntityComponent Entity { get; private set; }
    public static EventComponent Event { get; private set; }
    public static FsmComponent Fsm { get; private set; }
    public static LocalizationComponent Localization { get; private set; }
    public static NetworkComponent Network { get; private set; }
    public static ObjectPoolComponent ObjectPool { get; private set; }
    public static ProcedureComponent Procedure { get; private set; }
    public static ResourceComponent Resource { get; private set; }
    public static SceneComponent Scene { get; private set; }
    public static SettingComponent Setting { get; private set; }
    public static SoundComponent Sound { get; private set; }
    public static UIComponent UI { get; private set; }
    public static WebRequestComponent WebRequest { get; private set; }

    private void Start()
    {
        // Built-in components come first, so Event is set before the subscription two lines below
        // uses it.
        InitBuiltinComponents();
        InitCustomComponents();
        Event.Subscribe(LoadSceneSuccessEventArgs.EventId,OnSceneLoadSuccess);
        // 友盟统计
        Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "default");
    }

    /// <summary>
    /// Once any scene has loaded, the entry camera is switched off. The activeSelf check makes
    /// later loads do nothing.
    /// </summary>
    private void OnSceneLoadSuccess(object sender, GameEventArgs evt)
    {
        if (entryCamera.gameObject.activeSelf)
        {
            entryCamera.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each lookup goes through the framework's static GameEntry, aliased here as FrameworkEntry,
    /// which finds the registered component by type.
    /// </summary>
    private static void InitBuiltinComponents()
    {
        Base = FrameworkEntry.GetComponent<BaseComponent>();
        Config = FrameworkEntry.GetComponent<ConfigComponent>();
        DataNode = FrameworkEntry.GetComponent<DataNodeComponent>();
        DataTable = FrameworkEntry.GetComponent<DataTableComponent>();
        Debugger = FrameworkEntry.GetComponent<DebuggerComponent>();
        Download = FrameworkEntry.GetComponent<DownloadComponent>();
        Entity = FrameworkEntry.GetComponent<EntityComponent>();
        Event = FrameworkEntry.GetComponent<EventComponent>();
        Fsm = FrameworkEntry.GetComponent<FsmComponent>();
        Localization = FrameworkEntry.GetComponent<LocalizationComponent>();
        Network = FrameworkEntry.GetComponent<NetworkComponent>();
        ObjectPool = FrameworkEntry.GetComponent<ObjectPoolComponent>();
        Procedure = FrameworkEntry.GetComponent<ProcedureComponent>();
        Resource = FrameworkEntry.GetComponent<ResourceComponent>();
        Scene = FrameworkEntry.GetComponent<SceneComponent>();
        Setting = FrameworkEntry.GetComponent<SettingComponent>();
        Sound = FrameworkEntry.GetComponent<SoundComponent>();
        UI = FrameworkEntry.GetComponent<UIComponent>();
        WebRequest = FrameworkEntry.GetComponent<WebRequestComponent>();
    }

    public static ShopComponent Shop { get { return shop; } private set { shop = value; } }
    public static CardComponent Card { get { return card; } private set { card = value; } }
    public static MagicStoreKeeperCompoment MagicStoreKeeper { get; private set; }
    public static AdvertisementComponent Advertisement { get; private set; }
    public static IslandComponent Island { get; private set; }
    public static NotificationComponent Notification { get; private set; }
    public static PurchaserComponent Purchaser { get; private set; }

    private static void InitCustomComponents()
    {
        Shop = FrameworkEntry.GetComponent<ShopComponent>();
        Achievement = FrameworkEntry.GetComponent<AchievementComponent>();
        Card = FrameworkEntry.GetComponent<CardComponent>();
        MagicStoreKeeper = FrameworkEntry.GetComponent<MagicStoreKeeperCompoment>();
        Advertisement = FrameworkEntry.GetComponent<AdvertisementComponent>();
        Island = FrameworkEntry.GetComponent<IslandComponent>();
        Notification = FrameworkEntry.GetComponent<NotificationComponent>();
        Purchaser = FrameworkEntry.GetComponent<PurchaserComponent>();
    }

    /// <summary>
    /// Reads the JSON saved under the PlayerData key. An empty string is turned into an exception
    /// on purpose, so a missing save and an unparsable save both fall into the catch and start from
    /// PlayerData.CreateSample().
    /// </summary>
    internal static void LoadPlayerData()
    {
        try
        {
            string data = PlayerPrefs.GetString(Constant.DataSaveKey.PlayerData);
            Debug.Log("-------------LoadPlayerData------------\n" + data);
            if (string.IsNullOrEmpty(data))
            {
                throw new Exception("player_data is empty");
            }

            playerData = Utility.Json.ToObject<PlayerData>(data);
        }
        catch(Exception e)
        {
            Debug.LogWarning("--------------LoadPlayerData Exception--------" + e.Message);
            playerData = PlayerData.CreateSample();
        }

    }

    /// <summary>
    /// Serializes playerData with the framework JSON helper and stores it under the same PlayerData
    /// key that LoadPlayerData reads. PlayerPrefs.Save writes it to disk at once instead of waiting
    /// for a normal exit.
    /// </summary>
    public static void SavePlayerData()
    {
        if (playerData == null) return;
        var json = Utility.Json.ToJson(playerData);
        Debug.Log("--------SavePlayerData----------\n"+playerData.islands[1].money.Value+"\n" + json);
        PlayerPrefs.SetString(Constant.DataSaveKey.PlayerData,json);
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// Unity calls this with true when the app goes to the background and with false when it
    /// returns. The leave time is recorded before the save, and on return the current game, if any,
    /// shows what was earned in the meantime.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        // game始终处于进行中，故无需判断是否已经开始。
        if(isPause)
        {
            ShopGame.CurrentGame?.SaveLeaveTime();
            SavePlayerData();
        }
        else
        {
            ShopGame.CurrentGame?.ShowOfflineProfit();
        }
    }

    /// <summary>
    /// The current game, if there is one, is shut down first. Player data and the framework
    /// settings are then written.
    /// </summary>
    void OnApplicationQuit()
    {
        ShopGame.CurrentGame?.ShutDown();
        SavePlayerData();
        Setting.Save();
    }
}
