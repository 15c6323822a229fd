/*
 * The part of the host that Unity plays: the launch scene (the framework's components, the game's
 * own components and GameEntry), the island scene, and the project components that the prefabs
 * carry with the inspector values the game needs. Everything else in a scene or prefab is a blank
 * placeholder. The tests boot the game through Boot, as the example does.
 */
using System;
using System.IO;
using System.Reflection;
using BitBenderGames;
using DG.Tweening;
using Restaurant;
using Restaurant.Game;
using Restaurant.Guide;
using TalteNor.Components;
using UnityEngine;
using UnityGameFramework.Runtime;

public static partial class Scenes
{
    /// <summary>
    /// The eight shop prefab names. Their order is the shop index: BuildIsland gives queue i the
    /// shopIndex i and places it from shop config i, and RegisterPrefabs turns each name into
    /// "Assets/GameMain/prefab/shop/&lt;name&gt;.prefab".
    /// </summary>
    private static readonly string[] ShopPrefabs =
    {
        "icecream", "coffee", "TTQdian", "cake", "hamburger", "pizza", "milktea", "sushi"
    };

    /// <summary>Registers the island scene and the prefabs, then builds the launch scene.</summary>
    public static void Boot()
    {
        // Both registrations come before BuildLaunch, so the island builder and every prefab hook
        // are in place before any launch-scene component exists.
        Engine.RegisterScene(ProcedureMain.IslandSceneAssetName, BuildIsland);
        RegisterPrefabs();
        BuildLaunch();
    }

    /// <summary>
    /// Makes a new child object called name under parent and returns the single T added to it, so
    /// each framework and game component lives on its own child object.
    /// </summary>
    private static T Add<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    private static void BuildLaunch()
    {
        // The framework's components each sit on their own child of the "GameFramework" root.
        var framework = new GameObject("GameFramework");
        Add<BaseComponent>(framework, "Base");
        Add<ConfigComponent>(framework, "Config");
        Add<DataNodeComponent>(framework, "Data Node");
        Add<DataTableComponent>(framework, "Data Table");
        Add<DebuggerComponent>(framework, "Debugger");
        Add<DownloadComponent>(framework, "Download");
        Add<EntityComponent>(framework, "Entity");
        Add<EventComponent>(framework, "Event");
        Add<FsmComponent>(framework, "FSM");
        Add<LocalizationComponent>(framework, "Localization");
        Add<NetworkComponent>(framework, "Network");
        Add<ObjectPoolComponent>(framework, "Object Pool");
        Add<ResourceComponent>(framework, "Resource");
        Add<SceneComponent>(framework, "Scene");
        Add<SettingComponent>(framework, "Setting");
        Add<SoundComponent>(framework, "Sound");
        Add<WebRequestComponent>(framework, "Web Request");

        // The UI groups get depths 0, 1 and 2 in this order, with "GuideGroup" highest.
        var ui = Add<UIComponent>(framework, "UI");
        // The group helper is named by a type-name string, the way the inspector stores it.
        ui.UIGroupHelperTypeName = nameof(UGuiGroupHelper);
        ui.AddUIGroup("DefaultGroup", 0);
        ui.AddUIGroup("UIGroup", 1);
        ui.AddUIGroup("GuideGroup", 2);

        // ProcedureLaunch is both the entrance and one of the three available procedures. The
        // entrance name has to be among the available ones.
        var procedure = Add<ProcedureComponent>(framework, "Procedure");
        procedure.AvailableProcedureTypeNames = new[]
        {
            typeof(ProcedureLaunch).FullName, typeof(ProcedurePreload).FullName, typeof(ProcedureMain).FullName
        };
        procedure.EntranceProcedureTypeName = typeof(ProcedureLaunch).FullName;

        // The game's own components hang under a separate "Customs" root.
        var custom = new GameObject("Customs");
        Add<ShopComponent>(custom, "Shop");
        Add<AchievementComponent>(custom, "Achievement");
        Add<CardComponent>(custom, "Card");
        Add<MagicStoreKeeperCompoment>(custom, "MagicStoreKeeper");
        Add<AdvertisementComponent>(custom, "Advertisement");
        Add<IslandComponent>(custom, "Island");
        Add<NotificationComponent>(custom, "Notification");
        Add<PurchaserComponent>(custom, "Purchaser");

        // GameEntry is created last, after every framework and custom component already exists,
        // and it gets its own entry camera.
        var entry = new GameObject("GameEntry").AddComponent<GameEntry>();
        entry.entryCamera = new GameObject("Entry Camera").AddComponent<Camera>();
    }

    private static void BuildIsland()
    {
        // JsonUtility.FromJsonOverwrite fills the map's fields from Island.json in the
        // application's base directory. Island.json has to be there for the scene to build.
        var map = Engine.CreateAsset("IslandMap").AddComponent<IslandMap>();
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Island.json")), map);

        var entrance = map.transform.Find("entrance");
        // The entrance is moved to local (90, 0, -74) before its SceneButtonEntrance is added.
        entrance.localPosition = new Vector3(90f, 0, -74f);
        entrance.gameObject.AddComponent<SceneButtonEntrance>();
        for (int i = 0; i < ShopPrefabs.Length; i++)
        {
            // Each queue is found by name, "queue0" to "queue7", one per entry of ShopPrefabs.
            var queue = map.transform.Find("queue" + i).gameObject.AddComponent<SceneButtonQueue>();
            queue.objectType = SceneButton.GameObjectType.QUEUE;
            queue.shopIndex = i;
            // Each queue stands 4 units along -z from its shop's configured position; a shop at
            // (10, 0, 20) puts its queue at (10, 0, 16).
            queue.transform.position = map.GetShopConfigByIndex(i).position + new Vector3(0, 0, -4f);
        }

        var camera = Engine.CreateAsset("Main Camera");
        // The camera is tagged MainCamera, placed at (60, 40, -110) and tilted 45 degrees about x.
        // Its MobileTouchCamera is the one Tap looks up.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(60f, 40f, -110f);
        camera.transform.rotation = Quaternion.Euler(45f, 0, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<MobileTouchCamera>();
        camera.AddComponent<TouchCamera>();

        // The island's manager objects are created only to carry their components.
        Engine.CreateAsset("GiftManager").AddComponent<GiftManager>();
        Engine.CreateAsset("GuideManager").AddComponent<GuideManager>();
        Engine.CreateAsset("UnityMessageReceiver").AddComponent<UnityMessageReceiver>();
        Engine.CreateAsset("UILoadSprite").AddComponent<UILoadSprite>();
        // welcome_feichuan is only positioned; no component is added to it.
        Engine.CreateAsset("welcome_feichuan").transform.position = new Vector3(43.83f, 30f, -40f);
    }

    private static void RegisterPrefabs()
    {
        // Every shop prefab gets a SceneButton of type SHOP, which is why the names in ShopPrefabs
        // must match the prefab file names.
        foreach (var shop in ShopPrefabs)
        {
            Engine.RegisterAsset("Assets/GameMain/prefab/shop/" + shop + ".prefab",
                go => go.AddComponent<SceneButton>().objectType = SceneButton.GameObjectType.SHOP);
        }

        Engine.RegisterAsset("Assets/GameMain/prefab/scene/shopfield.prefab", go =>
        {
            // The shop field's two unlock buttons, money and coin, get different button classes
            // but the same FIELD type.
            go.transform.Find("UnlockButton/money").gameObject.AddComponent<SceneButtonUnlockMoney>().objectType = SceneButton.GameObjectType.FIELD;
            go.transform.Find("UnlockButton/coin").gameObject.AddComponent<SceneButtonUnlockCoin>().objectType = SceneButton.GameObjectType.FIELD;
        });

        Engine.RegisterAsset("Assets/GameMain/prefab/scene/present_box1.prefab", go => go.AddComponent<SceneButtonPurchaserPackage>());

        Engine.RegisterAsset("Assets/GameMain/UI/UI_Guide/UI_Guide.prefab", go =>
        {
            var guide = go.AddComponent<UI_Guide>();
            // UI_Guide's fields are set by name through SetField. The mask gets its m_HoleMask
            // before it is handed to the guide as m_Mask.
            SetField(guide, "m_Dialog", go.transform.Find("Dialog").gameObject.AddComponent<UIGuideDialog>());
            SetField(guide, "m_Pointer", go.transform.Find("Pointer").gameObject.AddComponent<UIGuidePointer>());
            var mask = go.transform.Find("Mask").gameObject.AddComponent<UIGuideMask>();
            SetField(mask, "m_HoleMask", mask.gameObject.AddComponent<HoleMask>());
            SetField(guide, "m_Mask", mask);
        });

        Engine.RegisterAsset("Assets/GameMain/UI/UI_Loading/Resources/UI_Loading.prefab", go =>
        {
            var loading = go.AddComponent<UI_Loading>();
            var background = go.transform.Find("SafeArea/BG").gameObject.AddComponent<DOTweenAnimation>();
            // The background tween lasts Constant.GameConfig.LoadingTime and calls CompleteBG when
            // it ends. The shadow tween below calls CompleteShadow in the same way.
            background.duration = Constant.GameConfig.LoadingTime;
            background.onComplete.AddListener(loading.CompleteBG);
            go.transform.Find("SafeArea/Shadow").gameObject.AddComponent<DOTweenAnimation>().onComplete.AddListener(loading.CompleteShadow);
        });

        // The task list's row template: claim, greyed and fetched buttons, and a star per stage.
        Engine.RegisterAsset("Assets/GameMain/UI/UI_Task/Resources/UI_Task.prefab", go =>
        {
            var task = go.transform.Find("SafeArea/window/items/task");
            // The results of these Find calls are thrown away. They only look up get/get1 to
            // get/get3 and the star's child at index 4, the fifth.
            foreach (var get in new[] { "get1", "get2", "get3" }) task.Find("get/" + get);
            task.Find("star").GetChild(4);
        });
        // The magic, guide and sound registrations run after the core prefabs.
        RegisterMagicPrefabs();
        RegisterGuidePrefabs();
        RegisterSoundPrefabs();
    }

    /// <summary>Sets an inspector field, as the prefab's serialized values do.</summary>
    private static void SetField(object target, string field, object value)
    {
        // The field is looked up on the target's runtime type among public and non-public instance
        // fields. A wrong name makes GetField return null, and SetValue then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>A tap on a scene object, as the mobile touch camera reports it.</summary>
    public static void Tap(Component target)
    {
        // The first MobileTouchCamera found gets a pick whose RaycastHit carries only the target's
        // transform; every other hit field keeps its default.
        UnityEngine.Object.FindObjectOfType<MobileTouchCamera>().OnPickItem.Invoke(new RaycastHit { transform = target.transform });
    }
}
