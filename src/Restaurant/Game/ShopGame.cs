/*
 * Runs one island's restaurant game: its shops, locked shop fields, visitors and mortgage manager,
 * plus the money, coin and reputation stored in the player's island data. The constructor builds
 * an FSM over init, play and reload states and subscribes to global entity show and hide events.
 * Init asks the entity system to show the manager, saved shops and locked fields.
 * OnShowEntitySuccess then registers each entity as it arrives and sets Inited once every
 * requested id has reported. Map node events feed shop queues, state changes go out through
 * InvokeEvent, and ShutDown undoes the subscriptions and stores the leave time that offline profit
 * is computed from.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BitBenderGames;
using DG.Tweening;
using GameFramework.Event;
using GameFramework.Fsm;
using Restaurant.Guide;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityGameFramework.Runtime;
using Random = UnityEngine.Random;

namespace Restaurant.Game
{

    public class ShopGame
    {
        #region State

        /// <summary>
        /// Exposed through State. In this class Upgrade sets Reload, and OnStart and OnReload set
        /// Play.
        /// </summary>
        public enum GameState
        {
            Init,
            Play,
            Pause,
            Reload,
            ShutDown
        }

        #endregion
        #region FSM define

        /// <summary>
        /// Cast to int and fired on the FSM by SolicitVisitor.
        /// </summary>
        public enum FsmEventId
        {
            SolicitVisitor,
        }

        /// <summary>
        /// Created in the constructor with the init, play and reload states, started by Start and
        /// destroyed in ShutDown.
        /// </summary>
        private IFsm<ShopGame> fsm;


        #endregion
        #region Game Map

        private IslandMap map;
        public IslandMap Map
        {
            get => map;
        }

        /// <summary>
        /// Must run before Init, InitShops, Entrance and any pathfinding, since all of them
        /// dereference map. The subscription routes node enter and leave events into shop queues.
        /// </summary>
        internal void SetupMap(IslandMap islandMap)
        {
            map = islandMap;
            map.MapEventListener += Map_MapEventListener;
        }

        #endregion

        #region Event

        public enum ShopGameEventId
        {
            UNKNOWN,
            MoneyChanged,
            UpgradeCounter,
            UnlockCounter,
            UnlockDirector,
            UpgradeManager,
            Prestige,
            SolicitVisitor,
            UrgentOrder,
            ProfitSpeedChanged,
            ReputationChanged,
            CommodityResearch,
        }

        /// <summary>
        /// Subclasses override EventId so listeners can switch on it. IslandId is copied from the
        /// game when the event is built. The parameterless constructor leaves game null and
        /// IslandId zero.
        /// </summary>
        public abstract class ShopGameEventArgs : EventArgs
        {
            public readonly ShopGame game;
            public readonly int IslandId;
            public virtual ShopGameEventId EventId => ShopGameEventId.UNKNOWN;
            public ShopGameEventArgs(ShopGame g) {
                game = g;
                IslandId = game.IslandId;
            }
            public ShopGameEventArgs()
            {
            }
        }

        public class ShopGameEventCommodityResearch : ShopGameEventArgs
        {
            public readonly CommodityData commodityData;
            public override ShopGameEventId EventId => ShopGameEventId.CommodityResearch;

            public ShopGameEventCommodityResearch(ShopGame game, CommodityData data) : base(game)
            {
                this.commodityData = data;
            }
        }

        public class ShopGameEventUrgentOrder : ShopGameEventArgs
        {
            public override ShopGameEventId EventId => ShopGameEventId.UrgentOrder;

            public ShopGameEventUrgentOrder(ShopGame game) : base(game)
            {
            }
        }
        
        public class ShopGameEventReputationChanged : ShopGameEventArgs
        {
            public readonly int Reputation;
            public override ShopGameEventId EventId => ShopGameEventId.ReputationChanged;

            public ShopGameEventReputationChanged(ShopGame g,int val):base(g)
            {
                Reputation = val;
            }
        }

        public class ShopGameEventProfitSpeedChanged : ShopGameEventArgs
        {
            public readonly Money ProfitSpeed;
            public override ShopGameEventId EventId => ShopGameEventId.ProfitSpeedChanged;

            public ShopGameEventProfitSpeedChanged(ShopGame g, Money speed) : base(g)
            {
                this.ProfitSpeed = speed;
            }
        }

        public class MoneyChangedEventArgs : ShopGameEventArgs
        {
            public readonly Money money;
            public override ShopGameEventId EventId => ShopGameEventId.MoneyChanged;

            public MoneyChangedEventArgs(ShopGame g, Money m) : base(g)
            {
                this.money = m;
            }
        }

        public class UpgradeCounterEventArgs : ShopGameEventArgs
        {
            public readonly int value;
            public override ShopGameEventId EventId => ShopGameEventId.UpgradeCounter;

            public UpgradeCounterEventArgs(ShopGame game, int num) : base(game)
            {
                this.value = num;
            }
        }

        public class UnlockCounterEventArgs : ShopGameEventArgs
        {
            public readonly int value;
            public readonly ShopData shopData;
            public override ShopGameEventId EventId => ShopGameEventId.UnlockCounter;

            /// <summary>
            /// value is fixed at 1 because each unlock event stands for exactly one shop.
            /// </summary>
            public UnlockCounterEventArgs(ShopGame game,ShopData data) : base(game)
            {
                this.value = 1;
                this.shopData = data;
            }
        }

        public class UnlockDirectorEventArgs : ShopGameEventArgs
        {
            public readonly int value;
            public override ShopGameEventId EventId => ShopGameEventId.UnlockDirector;

            public UnlockDirectorEventArgs(ShopGame game, int num) : base(game)
            {
                this.value = num;
            }
        }

        public class UpgradeManagerEventArgs : ShopGameEventArgs
        {
            public readonly int value;
            public override ShopGameEventId EventId => ShopGameEventId.UpgradeManager;

            public UpgradeManagerEventArgs(ShopGame game, int num) : base(game)
            {
                this.value = num;
            }
        }

        public class PrestigeEventArgs : ShopGameEventArgs
        {
            public readonly float value;
            public override ShopGameEventId EventId => ShopGameEventId.Prestige;

            public PrestigeEventArgs(ShopGame game, float num) : base(game)
            {
                this.value = num;
            }
        }

        public class SolicitVisitorEventArgs : ShopGameEventArgs
        {
            public override ShopGameEventId EventId => ShopGameEventId.SolicitVisitor;

            public SolicitVisitorEventArgs(ShopGame game) : base(game)
            {
            }
        }

        #endregion
        #region Data

        /// <summary>
        /// initState is 0 before Init, 1 while the requested entities are loading, and 2 once all
        /// have loaded. Setting false returns it to 0, which is how Reset lets Init run again.
        /// </summary>
        public bool Inited
        {
            get => initState == 2; private set
            {
                if (value)
                    initState = 2;
                else initState = 0;
            }
        }
        private int initState = 0;

        public readonly GameFunctionSwitch funcSwitch = new GameFunctionSwitch();

        /// <summary>
        /// Holds per-game feature toggles. ShopUpgradeFlag starts enabled.
        /// </summary>
        public class GameFunctionSwitch
        {
            public bool ShopUpgradeFlag = true;
        }
        private PlayerData playerData;
        public MortgageManager Manager { get; private set; }
        public readonly int IslandId;
        /// <summary>
        /// Maps each entity id requested during loading to whether its show has succeeded. Add
        /// throws on a repeated id, so each id must be requested once between resets.
        /// </summary>
        private Dictionary<int, bool> loadEntities = new Dictionary<int, bool>();
        /// <summary>
        /// Collects every entity logic reported by OnShowEntitySuccess, including ones not tracked
        /// in loadEntities, so that Reset can hide all of them.
        /// </summary>
        private readonly List<EntityLogic> m_LoadedEntities = new List<EntityLogic>();
        private readonly Dictionary<int, Visitor> visitors = new Dictionary<int, Visitor>();
        /// <summary>
        /// Keyed by entity id, while IndexBuildings below is keyed by shop index.
        /// </summary>
        public readonly Dictionary<int, Shop> shops = new Dictionary<int, Shop>();
        /// <summary>
        /// One slot per shop index, holding a ShopField while the shop is locked and a Shop once it
        /// is unlocked. With eight slots, any shop index outside 0 to 7 throws
        /// IndexOutOfRangeException when it is stored or read.
        /// </summary>
        public readonly Building[] IndexBuildings = new Building[8];
        public static ShopGame CurrentGame { get; protected set; }

        /// <summary>
        /// Looked up through playerData on every access, so the island record must exist for
        /// IslandId, which the constructor fixes at 1.
        /// </summary>
        public IslandData islandData => playerData.islands[IslandId];
        protected MagicStoreKeeperDataCollection magicStoreKeeperDataCollection;
        public Money Money => islandData.money;
        private readonly Money profitSpeed = new Money();

        public TimeSpan PromotionLeftTime
        {
            get
            {
                // A promotion end time in the past gives a negative span, and that is clamped to
                // zero below.
                TimeSpan promotionLeftTime = islandData.PromotionEndTime - DateTime.Now;
                if (promotionLeftTime.Ticks <= 0)
                    return TimeSpan.Zero;
                
                return promotionLeftTime;
            }
        }
    
        public GameObject Entrance => map.transform.Find("entrance")
            .gameObject;

        /// <summary>
        /// Extends the promotion from whichever is later, now or the current end, and caps it at
        /// now plus the maximum. For example, with a step of 2h, a maximum of 6h and a current end
        /// of now+5h, the new end would be now+7h, which is capped to now+6h.
        /// </summary>
        public void AddPromotionTime() {
            DateTime now = DateTime.Now;
            DateTime baseTime = now;
            if (islandData.PromotionEndTime > baseTime)
                baseTime = islandData.PromotionEndTime;
            
            DateTime now2Add = baseTime.Add(Constant.GameConfig.PromotionTimeAddStep);
            DateTime maxTime = now + Constant.GameConfig.PromotionTimeMax;
            islandData.PromotionEndTime = maxTime > now2Add ? now2Add : maxTime;
        }
        /// <summary>
        /// The private setter writes straight to island data and raises no ReputationChanged event.
        /// </summary>
        public int Reputation
        {
            get => islandData.Reputation;
            private set => islandData.Reputation = value;
        }

        public Money ProfitSpeed
        {
            get => profitSpeed;
            // Copies the value into the existing readonly instance, so references to ProfitSpeed
            // held elsewhere see the new value. Listeners are notified only when the value
            // actually differs.
            private set
            {
                if (!value.Equals(profitSpeed))
                {
                    profitSpeed.Value = value.Value;
                    InvokeEvent(new ShopGameEventProfitSpeedChanged(this, value));
                }
            }
        }

        private readonly Money m_ProductSpeed = new Money();

        /// <summary>
        /// Profit is limited by the slower of production and collection. For example, if shops
        /// produce 50 per second and the manager collects 30 per second, ProfitSpeed becomes 30.
        /// </summary>
        public Money ProductSpeed
        {
            get => m_ProductSpeed;
            private set
            {
                m_ProductSpeed.Value = value.Value;
                ProfitSpeed = new Money(Math.Min(m_ProductSpeed.Value, m_CollectSpeed.Value));
            } 
        }
        private readonly Money m_CollectSpeed = new Money();

        public Money MortgageCollectSpeed
        {
            get => m_CollectSpeed;
            private set
            {
                m_CollectSpeed.Value = value.Value;
                ProfitSpeed = new Money(Math.Min(m_ProductSpeed.Value, m_CollectSpeed.Value));
            }
        }

        /// <summary>
        /// Each shop costs the manager two moves and one collection per round. For example, with
        /// capacity 100, move time 2, collect time 1 and 3 saved shops, the speed is 100 / (2*3*2 +
        /// 1*3) = 100/15. The shop count comes from saved island data, not the loaded shops
        /// dictionary, so shops still loading are already counted.
        /// </summary>
        private void UpdateCollectSpeed()
        {
            int shopCnt = islandData.shops.Count;
            MortgageManagerData managerData = islandData.manager;
            Money collectSpeed =
                managerData.Capacity / (managerData.MoveTime * shopCnt * 2 + managerData.CollectTime * shopCnt);
            MortgageCollectSpeed = collectSpeed;
        }

        /// <summary>
        /// Sums only the Shop logics that have finished loading into shops, so the result is zero
        /// before any shop entity arrives.
        /// </summary>
        private void UpdateShopProductSpeed()
        {
            Money speed = new Money(shops.Sum(kv => kv.Value.ProductSpeed.Value));
            ProductSpeed = speed;
        }

        public Money GetShopSumPrice()
        {
            Money sum = new Money();
            foreach(var shop in shops.Values)
            {
                sum += shop.CommodityPrice;
            }
            return sum;
        }

        public Coin Coin => playerData.coin;

        /// <summary>
        /// A manager upgrade refreshes collect speed before listeners run, so they read the new
        /// ProfitSpeed. The achievement system receives every event after the game's own listeners.
        /// </summary>
        internal void InvokeEvent(ShopGameEventArgs e)
        {
            if (e is UpgradeManagerEventArgs)
            {
                UpdateCollectSpeed();
            }
            eventListener?.Invoke(this, e);
            GameEntry.Achievement.OnEvent(this, e);
            
        }

        public event EventHandler<ShopGameEventArgs> eventListener;

        #endregion
        #region Entity

        public Dictionary<int, Visitor> Visitors => visitors;

        #endregion
        #region Gesture

        public TouchCamera touchCamera { get; private set; }
        
        #endregion
        #region UI

        /// <summary>
        /// The island is fixed at 1. Speeds are computed here before any shop loads, so
        /// ProductSpeed starts at zero and ProfitSpeed at zero. CurrentGame is set last, replacing
        /// any previous game.
        /// </summary>
        public ShopGame(PlayerData playerData)
        {
            this.playerData = playerData;
            IslandId = 1;
            fsm = GameEntry.Fsm.CreateFsm<ShopGame>(this,
                new ShopGameStateInit(),
                new ShopGameStatePlay(),
                new ShopGameStateReload()
            );

            GameEntry.Event.Subscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            GameEntry.Event.Subscribe(HideEntityCompleteEventArgs.EventId,OnHideEntityComplete);
            this.magicStoreKeeperDataCollection = GameEntry.MagicStoreKeeper.GetIslandMagicStoreKeeperCollection(IslandId);
            this.magicStoreKeeperDataCollection.GetList().ForEach(MagicStoreKeeper => MagicStoreKeeper.OnLevelUp += MagicStoreKeeper_OnLevelUp);
            UpdateShopProductSpeed();
            UpdateCollectSpeed();
            ShopGame.CurrentGame = this;
        }

        /// <summary>
        /// Refreshes the collection's aggregate first, so the prestige event carries the updated
        /// TotalAddition, and only then recomputes production and collection speeds.
        /// </summary>
        private void MagicStoreKeeper_OnLevelUp(object sender, int e)
        {
            if (this.magicStoreKeeperDataCollection != null)
            {
                this.magicStoreKeeperDataCollection.Update();
                InvokeEvent(new PrestigeEventArgs(this, this.magicStoreKeeperDataCollection.TotalAddition));
                UpdateShopProductSpeed();
                UpdateCollectSpeed();
            }
        }
        /// <summary>
        /// Consulted by click handling only when IgnoreAvailableButtonCheck is false.
        /// </summary>
        private readonly  List<SceneButton> m_AvailableButtons = new List<SceneButton>();
        
        public List<SceneButton> AvailableButtons => m_AvailableButtons;

        /// <summary>
        /// Returns the lowest-index slot that still holds a locked field, or null when every loaded
        /// slot is a shop or empty.
        /// </summary>
        public ShopField GetShopField()
        {
            for (int i = 0, count = IndexBuildings.Length; i < count; i++)
            {
                if (IndexBuildings[i] is ShopField field)
                {
                    return field;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null when the slot holds a field or is empty.
        /// </summary>
        public Shop GetShopByIndex(int index) => IndexBuildings[index] as Shop;
        /// <summary>
        /// Each shop's commodity data is registered here when the shop finishes loading.
        /// </summary>
        internal ScheduleManager scheduleManager = new ScheduleManager();

        /// <summary>
        /// A picked object counts as a click only if it has a SceneButton, is in the available list
        /// unless the check is ignored, and the camera isn't already focused on a shop.
        /// </summary>
        public void SetTouchCamera(TouchCamera camera)
        {
            this.touchCamera = camera;
            var mobileTouch = camera.GetComponent<MobileTouchCamera>();
            mobileTouch.OnPickItem.AddListener((raycastHit) =>
            {
                var component = raycastHit.transform.GetComponent<SceneButton>();
                if (!component)
                    return;
                if (!IgnoreAvailableButtonCheck)
                {
                    if (!m_AvailableButtons.Contains(component))
                        return;
                }
                if (touchCamera.ControlState == TouchCamera.TouchCameraControlState.FocusShop)
                {
                    return;
                }
                Camera_OnClickListener(this, component);
            });
        }
        /// <summary>
        /// uiMain may be null, but touchCamera must already have been set through SetTouchCamera.
        /// </summary>
        public void FocusShop(Shop shop)
        {
            uiMain?.ShowShopDetail(shop, shop.ShopData);
            this.touchCamera.FocusShop(shop);
        }

        /// <summary>
        /// Only shop buttons do extra work here, and shop focus is skipped while the info UI is
        /// tweening. btn.OnClick runs for every button type after the switch.
        /// </summary>
        private void Camera_OnClickListener(object sender, SceneButton btn)
        {
            switch (btn.objectType)
            {
                case SceneButton.GameObjectType.SHOP:
                    var shop = btn.GetComponent<Shop>();
                    if (shop)
                    {
                        if ((UI_Info.inst == null || !UI_Info.inst.IsTweening))
                            FocusShop(shop);
                    }
                    break;
                case SceneButton.GameObjectType.ENTER:
                    break;
                case SceneButton.GameObjectType.FIELD:
                    break;
            }
            btn.OnClick(this);
        }

        /// <summary>
        /// Without a main UI nothing happens. UnlockShop deducts only for CurrencyType.Money, so
        /// with Coin it unlocks without spending anything itself.
        /// </summary>
        public void ConfirmCoinUnlockShop(ShopFieldData data)
        {
            uiMain?.ConfirmUnlockShop(this, data, (rst) =>
            {
                if (rst)
                    UnlockShop(data.Index, CurrencyType.Coin);
            });
        }
        #endregion

        #region Shop

        /// <summary>
        /// Fails unless the slot still holds a locked field. Money is checked and spent before
        /// anything changes. The field entity is then hidden, new shop data is built from the map
        /// config, and the shop is opened as new. The unlock event fires at once, before the shop
        /// entity has loaded.
        /// </summary>
        internal bool UnlockShop(int index, CurrencyType currencyType)
        {
            if (!(IndexBuildings[index] is ShopField))
                return false;

            ShopField field = (ShopField)IndexBuildings[index];

            if (currencyType == CurrencyType.Money)
            {
                if (!UseMoney(field.Data.UnlockCost))
                {
                    UnityGameFramework.Runtime.Log.Warning(GameFramework.Utility.Text.Format(
                        "[ShopGame]UnlockShop failed. index:{0} cost:{1} Currency:{2} current value:{3}", index,
                        field.Data.UnlockCost.ToFormatString(), currencyType, this.Money.ToFormatString()));
                    return false;    
                }
            }

            ShopData data = new ShopData(map.GetShopConfigByIndex(index));
            GameEntry.Entity.HideEntity(field.Entity);

            InitShop(data,true);
            InvokeEvent(new UnlockCounterEventArgs(this,data));
            return true;
        }

        /// <summary>
        /// Each map slot either restores saved shop data and shows the shop, or shows a locked
        /// field when no saved data exists for that index.
        /// </summary>
        private void InitShops()
        {
            map.shopConfigs.ForEach(cfg =>
            {
                ShopData data = islandData.GetShopData(cfg.shopIndex);
                if (data) {
                    data.UpdateFromMapConfig(cfg);
                    InitShop(data);
                //初始化Data
                }
                else
                {
                    InitField(cfg);
                }
            }
                );

        }

        /// <summary>
        /// A new shop is first added to island data and then opened with its box. A restored shop
        /// is shown directly.
        /// </summary>
        internal void InitShop(ShopData shopData,bool isNew = false)
        {
            shopData.game = this;
            if (isNew)
            {
                islandData.AddShopData(shopData.Index,shopData);
                OpenShop(shopData);
            }
            else
            {
                ShowShop(shopData);
            }
        }

        /// <summary>
        /// IsNew is set before the box entity shows. The shop entity itself is requested only from
        /// the box's callback.
        /// </summary>
        private void OpenShop(ShopData shopData)
        {
            shopData.IsNew = true;
            GameEntry.Entity.ShowShopBox(new ShopBoxData(shopData,() =>
            {
                ShowShop(shopData);
            }));
        }
        /// <summary>
        /// The id goes into loadEntities so that initial loading waits for it to report success.
        /// </summary>
        private void ShowShop(ShopData shopData)
        {
            int id = GameEntry.Entity.ShowShop(shopData);
            loadEntities.Add(id,false);
        }
        /// <summary>
        /// Blocks the slot's queue nodes so visitors can't queue at a locked shop. OnShopInit
        /// unblocks them when the shop loads.
        /// </summary>
        internal void InitField(ShopConfig cfg)
        {
            ShopFieldData data = new ShopFieldData(cfg);
            data.game = this;
            int id = GameEntry.Entity.ShowShopField(data);
            map.GetQueueNodes(cfg.shopIndex)?.ForEach(node =>
            {
                node.Block = true;
            });
            loadEntities.Add(id,false);
        }

        /// <summary>
        /// Only the index right after the highest unlocked one qualifies. For example, if
        /// MaxUnlockShopIndex is 2, only index 3 returns true.
        /// </summary>
        internal bool CanShopUnlock(int shopIndex)
        {
            int nextIndex = this.islandData.MaxUnlockShopIndex + 1;
            return shopIndex == nextIndex;
        }

        #endregion

        #region Logic

        private void ClearIsland()
        {
            map.Clear();
        }

       

        #region FindPath
        /// <summary>
        /// Builds a new list on each call, skipping visitors with no current node. An empty list
        /// means no visitor stands on that point.
        /// </summary>
        public List<Visitor> FindMapNodeVisitors(Point point)
        {
            List<Visitor> visitors = new List<Visitor>();
            foreach (Visitor v in this.visitors.Values)
            {
                if (v.CurrentMapNode != null&&v.CurrentMapNode.Point.Equals(point))
                    visitors.Add(v);

            }
            return visitors;
        }
        #endregion


        #endregion

        #region On Shop Init
        /// <summary>
        /// Registers the shop by entity id and slot, hooks its events and commodity upgrades,
        /// places its shopping point, and opens its queue. Speeds are recomputed last so the new
        /// shop's output is included.
        /// </summary>
        private void OnShopInit(Shop shop)
        {
            int id = shop.Entity.Id;
            shops.Add(id, shop);

            int index = shop.shopIndex;
            IndexBuildings[index] = shop;

            shop.shopEventListener += Shop_shopEventListener;

            CommodityData commodityData = shop.CommodityData;
            scheduleManager.Register(commodityData);
            commodityData.onUpgradeFinished +=
                CommodityData_onUpgradeFinished;

            shop.SetupCardCommodityAddition(GameEntry.Card.GetAdditionCalculator());
            //点位初始化
            shop.ShoppingPoint = map.GetShoppingPoint(index);
            map.GetQueueNodes(index)?.ForEach(node =>
            {
                node.Block = false;
            });

            map.GetSceneQueueCompoment(index).SetEnable(true);
            shop.SetupMagicKeeperAddition(magicStoreKeeperDataCollection);
            UpdateShopProductSpeed();
            UpdateCollectSpeed();
        }
        #endregion

        #region InGame Tween


        #endregion
        #region Data - Load

        /// <summary>
        /// Hides every loaded entity still available, then clears the map, slots and all tracking
        /// collections. With shops empty, the recomputed ProductSpeed is zero. Clearing Inited lets
        /// Init run again.
        /// </summary>
        internal void Reset()
        {
            m_LoadedEntities.ForEach(et =>
            {
                if (et.Available)
                {
                    GameEntry.Entity.HideEntity(et.Entity);
                }
            });
            this.map.Reset();
            for (int i = 0, count = IndexBuildings.Length; i < count; i++)
            {
                IndexBuildings[i] = null;
            }
            this.visitors.Clear();
            this.shops.Clear();
            this.loadEntities.Clear();
            m_LoadedEntities.Clear();
            UpdateShopProductSpeed();
            UpdateCollectSpeed();
            Inited = false;
        }

        /// <summary>
        /// The bean reward is ceil(current * (1 + card addition)). For example, 10 beans with an
        /// addition of 0.25 gives 12.5, which rounds up to 13. Island data is upgraded with that
        /// amount, the manager resets, and State moves to Reload. The reward is returned to the
        /// caller.
        /// </summary>
        public int Upgrade()
        {
            int oldCurrentMagicBean = Mathf.CeilToInt(islandData.CurrentMagicBean
                                                       * (1 + GameEntry.Card.GetAdditionCalculator()
                                                           .GetIslandUpgradeBeanAddition(IslandId)));
            islandData.Upgrade(oldCurrentMagicBean);
            this.Manager?.Reset();
            State = GameState.Reload;
            return oldCurrentMagicBean;
        }

        /// <summary>
        /// Rejects a keeper that is already unlocked or costs more than the current reputation.
        /// Reputation is deducted before the keeper is unlocked and recorded in island data.
        /// </summary>
        public bool UnlockMagicStoreKeeper(int storeKeeperId)
        {
            MagicStoreKeeperData data = this.magicStoreKeeperDataCollection.GetById(storeKeeperId);

            if (data.Unlocked)
                return false;
            if (data.UpgradeCost > this.Reputation)
                return false;

            Reputation -= data.UpgradeCost;

            data.Unlock();
            islandData.AddMagicStoreKeeper(data);
            InvokeEvent(new UnlockDirectorEventArgs(this,1));
            return true;
        }

        /// <summary>
        /// Requires an unlocked keeper and enough reputation. Reputation is taken before
        /// data.Upgrade runs, and the result is whatever Upgrade reports.
        /// </summary>
        public bool UpgradeMagicStoreKeeper(int storeKeeperId)
        {
            MagicStoreKeeperData data = this.magicStoreKeeperDataCollection.GetById(storeKeeperId)
                ;
            if (!data.Unlocked)
                return false;
            if (data.UpgradeCost > this.Reputation)
                return false;
            Reputation -= data.UpgradeCost;
            if (data.Upgrade())
            {
                return true;
            }
            return false;
        }

        #endregion

        #region Map Logic

        /// <summary>
        /// Only node enter and leave events are handled. Other map events are ignored.
        /// </summary>
        private void Map_MapEventListener(object sender, IslandMap.MapEventArgs evt)
        {
            switch (evt.EventId)
            {
                case IslandMap.MapEvent.NODE_ENTER:
                    Map_MapEventEnter(evt as IslandMap.EnterNodeArgs);
                    break;
                case IslandMap.MapEvent.NODE_LEAVE:
                    Map_MapEventLeave(evt as IslandMap.LeaveNodeArgs);
                    break;
            }
        }

        /// <summary>
        /// A visitor leaves a shop's queue when it steps off that shop's Shop-type node. Leaving
        /// any other node type is ignored.
        /// </summary>
        private void Map_MapEventLeave(IslandMap.LeaveNodeArgs e)
        {
            IslandMap.MapNode node = e.node;
            if (node.type != IslandMap.MapNodeType.Shop)
                return;

            Shop shop = GetShopByIndex(node.shopIndex);
            if (!shop)
                return;
            shop.QueueRemove(e.entity as Visitor);
        }

        /// <summary>
        /// A visitor joins a shop's queue when it enters one of that shop's Queue-type nodes. If
        /// the entity isn't a Visitor, the cast passes null to QueueAdd.
        /// </summary>
        private void Map_MapEventEnter(IslandMap.EnterNodeArgs e)
        {
            IslandMap.MapNode node = e.node;
            if (node.type != IslandMap.MapNodeType.Queue)
                return;

            Shop shop = GetShopByIndex(node.shopIndex);
            if (!shop)
                return;
            Visitor visitor = e.entity as Visitor;
            shop.QueueAdd(visitor);
        }
        #endregion
        #region Init


        /// <summary>
        /// The initState guard makes repeated calls no-ops until Reset sets it back to 0. The
        /// manager receives the card and keeper additions before it is shown. Its id is tracked
        /// alongside the shop and field ids so that Inited waits for all of them.
        /// </summary>
        internal void Init()
        {
            if (initState != 0)
                return;

            initState = 1;

            ClearIsland();
            MortgageManagerData data = islandData.manager;
            data.game = this;

            data.AddAddition(new List<IMortgageManagerAddition>()
            {
                GameEntry.Card.GetAdditionCalculator(),//先写死这一个 武器卡
                magicStoreKeeperDataCollection//咖啡机
            });
            int managerId = GameEntry.Entity.ShowMortgageManager(data);
            loadEntities.Add(managerId, false);

            InitShops();

            // A null result, meaning no gift manager, and a false result both skip the package.
            bool? responseGift = GiftManager.inst?.CheckGift();
            if (responseGift != null && responseGift.Value == true)
            {
                PurchaserPackage.Create();
            }
        }

        #endregion

        #region FSM

        public GameState State { get; protected set; }
        #endregion

        #region Shop

        /// <summary>
        /// Random.Range with int bounds excludes the upper bound, so the pick falls in 0 to cnt-1.
        /// </summary>
        internal Shop GetRandomShop()
        {
            int cnt = shops.Count;
            if (cnt <= 0)
                return null;

            return shops.ElementAt(Random.Range(0, cnt)).Value;
        }

        private void CommodityData_onUpgradeFinished(object sender, EventArgs e)
        {
            UpdateShopProductSpeed();
        }
        #endregion

        #region Money

        /// <summary>
        /// The event carries the amount added, not the new total.
        /// </summary>
        public void AddMoney(Money money)
        {
            islandData.money.Add(money);
            InvokeEvent(new MoneyChangedEventArgs(this, money));
        }

        /// <summary>
        /// On success the amount is also recorded in MoneySpent. No money-changed event is raised
        /// here.
        /// </summary>
        internal bool UseMoney(Money m)
        {
            if (islandData.money < m)
                return false;

            islandData.money.Minus(m);
            islandData.MoneySpent.Add(m);
            return true;
        }

        /// <summary>
        /// Leaves the coin untouched and returns false when the balance is short.
        /// </summary>
        public bool UseCoin(int coinCnt)
        {
            if (Coin.Value >= coinCnt)
            {
                Coin.Minus(coinCnt);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same check-then-deduct pattern as UseMoney, with no event raised.
        /// </summary>
        internal bool UseReputation(int val)
        {
            if (val > this.Reputation)
                return false;
            Reputation -= val;
            return true;
        }

        /// <summary>
        /// Only upgrade events affect production speed. Money changes from shops are ignored.
        /// </summary>
        private void Shop_shopEventListener(object sender, Shop.ShopEventArgs e)
        {
            if (e is Shop.MoneyChangedEventArgs evt)
            {
            }
            else if (e is Shop.UpgradeEventArgs eva)
            {
                UpdateShopProductSpeed();
            }
        }
        #endregion

        #region Init&Finish

        /// <summary>
        /// Every successful entity show is registered by its type and recorded for Reset. After
        /// that, the load check marks this id as done. For example, a manager, 3 shops and 5 fields
        /// give 9 tracked ids, and Inited turns true when the ninth reports. Entities shown after
        /// Inited, or never tracked, stop at the early returns.
        /// </summary>
        private void OnShowEntitySuccess(object sender, GameEventArgs e)
        {
            ShowEntitySuccessEventArgs arg = e as ShowEntitySuccessEventArgs;
            EntityLogic logic = arg.Entity.Logic;
            int id = arg.EntityId;

            switch (logic)
            {
                case Visitor visitor:
                    visitor.appearPosition = map.EnterMapNode.pos.ToVector3();
                    visitors.Add(visitor.Entity.Id, visitor);
                    break;
                case Shop shop:
                    UnityEngine.Debug.Log("[ShopGame]OnShowEntitySuccess Shop:" + shop.shopIndex + " " + shop.gameObject.name);
                    OnShopInit(shop);
                    break;
                case ShopField field:
                    IndexBuildings[field.PositionIndex] = field;
                    break;
                case MortgageManager child:
                    this.Manager = child;
                    break;
            }
            m_LoadedEntities.Add(logic);

            //监听所以实例加载成功，才进行
            if (Inited)
                return;

            if (!loadEntities.ContainsKey(id))
                return;

            loadEntities[id] = true;

            if (!loadEntities.Values.ToList().Exists(v => !v))
            {
                Inited = true;
            }
        }


        private IslandMap.MapNode FindShopNodeByIndex(int index)
        {
            return map.orderPoints.Find(n => n.shopIndex == index);
        }

        /// <summary>
        /// Takes the first visitor in the queue that hasn't paid. A visitor without an order places
        /// one as urgent; one with an order has it marked urgent. The event fires only on success.
        /// </summary>
        internal bool UrgentShopOrder(int shopIndex)
        {
            Shop shop = GetShopByIndex(shopIndex);
            if (!shop)
                return false;

            Visitor visitor = shop.FirstVisitorNotPayInQueue;
            if (!visitor)
                return false;

            bool success = false;
            if (!visitor.buyOrder)
                success = visitor.OrderCommodity(true);
            else
            {
                visitor.buyOrder.SetUrgent();
                success = true;
            }

            if (success)
            {
                InvokeEvent(new ShopGameEventUrgentOrder(this));
            }
            return success;
        }

        /// <summary>
        /// Fires the FSM event and the game event on every call, whatever the FSM does with it.
        /// </summary>
        public void SolicitVisitor()
        {
            fsm.FireEvent(this,(int)FsmEventId.SolicitVisitor);
            InvokeEvent(new SolicitVisitorEventArgs(this));
        }


        /// <summary>
        /// Only hidden visitors are dropped here. Shops and fields stay in their collections until
        /// Reset.
        /// </summary>
        private void OnHideEntityComplete(object sender, GameEventArgs e)
        {
            HideEntityCompleteEventArgs arg = (HideEntityCompleteEventArgs)e;
            string entityGroup = arg.EntityGroup.Name;
            switch (entityGroup)
            {
                case "VisitorGroup":
                    visitors.Remove(arg.EntityId);
                    break;
            }

        }
        #endregion

        /// <summary>
        /// Enters the init state. The FSM must already exist, which the constructor guarantees.
        /// </summary>
        public void Start()
        {
            fsm.Start<ShopGameStateInit>();
        }

        #region Path


        public LinkedList<IslandMap.MapNode> FindPath(Point from, Point to, Entity entity, IslandMap.MapNodeType[] mapNodeTypes)
        {
            return map.FindPath(from, to, entity, mapNodeTypes);
        }

        public LinkedList<IslandMap.MapNode> FindPath(Entity entity, IslandMap.MapNode fromNode, Point to)
        {
            return FindPath(entity, fromNode, to, null);
        }

        /// <summary>
        /// Converts the node's coordinates to a Point and delegates to the map's pathfinding.
        /// </summary>
        public LinkedList<IslandMap.MapNode> FindPath(Entity entity, IslandMap.MapNode fromNode, Point to, IslandMap.MapNodeType[] mapNodeTypes)
        {
            return FindPath(new Point(fromNode.X, fromNode.Y), to, entity, mapNodeTypes);
        }
        
        /// <summary>
        /// Restricts the path to Out and Road nodes. A null result is logged and returned to the
        /// caller.
        /// </summary>
        public LinkedList<IslandMap.MapNode> FindLeavePath(Visitor visitor)
        {
            LinkedList<IslandMap.MapNode> path = FindPath(visitor, visitor.CurrentMapNode, map.ExitNode.Point,
                new[] { IslandMap.MapNodeType.Out, IslandMap.MapNodeType.Road });

            if (path == null)
                Log.Warning(string.Format("[Find Path Failed]from:{0} to:{1}", visitor.CurrentMapNode.Point,
                    map.ExitNode.Point));
            return path;
        }


        #endregion


        #region end

        /// <summary>
        /// Destroys the FSM, removes every subscription made in the constructor and SetupMap, saves
        /// the leave time, and clears CurrentGame.
        /// </summary>
        public void ShutDown()
        {
            Debug.LogError("Game ShutDown");
            GameEntry.Fsm.DestroyFsm<ShopGame>(fsm);
            GameEntry.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            GameEntry.Event.Unsubscribe(HideEntityCompleteEventArgs.EventId, OnHideEntityComplete);
            this.magicStoreKeeperDataCollection.GetList().ForEach(MagicStoreKeeper => MagicStoreKeeper.OnLevelUp -= MagicStoreKeeper_OnLevelUp);
            if (map != null)
                map.MapEventListener -= Map_MapEventListener;
            OnShutDown();
            ShopGame.CurrentGame = null;
        }

        #endregion

        #region Test

        /// <summary>
        /// Field initializers run before the constructor body, so the character table must be
        /// loaded before a ShopGame is created.
        /// </summary>
        private DRCharactor[] DRCharactors =
            GameEntry.DataTable.GetDataTable<DRCharactor>().GetAllDataRows();
        /// <summary>
        /// Picks a random character row and spawns a visitor at the map's entry node. The visitor
        /// is registered in visitors when its show succeeds.
        /// </summary>
        public void CreateVisitor()
        {
            var data = DRCharactors[Random.Range(0, DRCharactors.Length)];
            VisitorData visitorData = new VisitorData()
            {
                game = this,
                initMapNode = map.EnterMapNode,
                Data = data
            };
            GameEntry.Entity.ShowVisitor(visitorData);
        }

        #endregion

        #region Guide
        /// <summary>
        /// Defaults to true, so every scene button is clickable until this is turned off.
        /// </summary>
        public bool IgnoreAvailableButtonCheck = true;
        #endregion

        #region UI
        /// <summary>
        /// May be null. Every UI call in this class goes through a null-conditional.
        /// </summary>
        private IGameMainUI uiMain;

        public void SetMainUI(IGameMainUI ui)
        {
            uiMain = ui;
        }
        #endregion

        internal void OnStart()
        {
            State = GameState.Play;
            ShowOfflineProfit();
        }
        internal void OnReload()
        {
            State = GameState.Play;
        }
        /// <summary>
        /// Skipped during a guide or an advertisement, and when the time away is below the
        /// configured minimum. Profit is the boosted speed times the seconds away, plus the same
        /// speed again for the part of the absence covered by a promotion. For example, at 10/s
        /// with a 0.5 addition the speed is 15/s. If the player was away 600s and the promotion
        /// ended 200s after leaving, the total is 15*600 + 15*200 = 12000.
        /// </summary>
        internal void ShowOfflineProfit()
        {
            GuideManager guider = UnityEngine.Object.FindObjectOfType<GuideManager>();
            if (
                (guider != null && guider.Guiding)
                || GameEntry.Advertisement.Playing)
                return;

            TimeSpan timeSpan = islandData.LeaveTime;
            double seconds = timeSpan.TotalSeconds;
            if (seconds < Constant.GameConfig.MinOfflineProfitSeconds)
                return;
            var added = GameEntry.Card.GetAdditionCalculator();
            Money extraSpeed = ProfitSpeed * (1 + (added.GetProfitAddition(IslandId)));
            Money m = extraSpeed * seconds;
            
            //考虑离线收益宣传时间未过期的时候
            DateTime now = DateTime.Now;
            DateTime lastOnlineTime = islandData.PromotionEndTime < now ? islandData.PromotionEndTime:now;
            TimeSpan pSpan = lastOnlineTime - islandData.LastLeaveTime;
            if(pSpan > TimeSpan.Zero)
                m += extraSpeed * pSpan.TotalSeconds;

            uiMain?.ShowOfflineProfit(timeSpan,m);

            
        }

        internal void OnShutDown()
        {
            SaveLeaveTime();
        }

        /// <summary>
        /// Stores the current time as LastLeaveTime, which ShowOfflineProfit uses to measure
        /// promotion overlap.
        /// </summary>
        internal void SaveLeaveTime()
        {
            islandData.LastLeaveTime = DateTime.Now;
            UnityEngine.Debug.LogError("[ShopGame]SaveLeaveTime");
        }
    }
}
