/*
 * Runs one shop building: it takes visitor orders, prepares commodities, collects and hands out
 * money, and handles upgrades. Orders from CreateOrder are either paid and packaged at once or
 * queued. OnUpdate moves queued orders through a single cook, at most one at a time, and parks
 * finished goods in commodityPackages under the order id until a visitor collects them with
 * GetCommodity. Payments raise the shop's register money, which DeliveryMoney later drains. Both
 * directions fire MoneyChangedEventArgs, refresh the rolling price text and resize the money heap.
 * Prices combine the data's base price with card and magic-keeper multipliers, and every frame a
 * flag entity is shown above the shop when the game can afford the next level.
 */
using System;
using System.Collections.Generic;
using TalteNor.Components;
using UnityGameFramework.Runtime;
using TMPro;
using UnityEngine;
using Log = UnityGameFramework.Runtime.Log;
using Restaurant.Sound;

namespace Restaurant.Game
{
    public class Shop : Building
    {
        /// <summary>
        /// One purchase. The price is captured when the order is made, so later price changes do
        /// not affect it. An order created already paid is also urgent, which makes OnUpdate
        /// package it without a cooking delay.
        /// </summary>
        public class Order
        {
            /// <summary>
            /// Shared counter for all shops. Each new Order takes the current value and increments
            /// it, so ids are distinct within a run and can key commodityPackages.
            /// </summary>
            private static int OrderId;
            public readonly int orderId;
            public int shopId;
            public Money price;
            public bool pay;
            public int customerId;
            public bool urgent;

            public Order(int shopId, int customerId, Money price, bool pay = false)
            {
                orderId = OrderId++;
                this.shopId = shopId;
                this.customerId = customerId;
                this.price = price;
                this.pay = pay;
                if (pay)
                {
                    urgent = true;
                }
            }

            public void SetUrgent()
            {
                urgent = true;
            }

            public void SetPay()
            {
                pay = true;
            }

            /// <summary>
            /// Together with the implicit bool conversion, this lets an order be tested like a
            /// Unity object (`if (!order)`), meaning only null or not null.
            /// </summary>
            public static bool operator !(Order order)
            {
                return order == null;
            }


            public static implicit operator bool(Order order)
            {
                return order != null;
            }
        }

        /// <summary>
        /// A single cooking slot. `duration` accumulates elapsed time, and `isDone` latches once it
        /// reaches `cookNeedTime`. Reset clears the order, the timer and both flags but keeps the
        /// cook time.
        /// </summary>
        private class Cook
        {
            private float duration;
            private float cookNeedTime;
            private bool cooking;
            public Order order;
            private bool isDone;
            public float CookDuration => duration;
            public bool Cooking => cooking;
            public bool IsDone => isDone;

            public Cook()
            {
            }

            public Cook(float time)
            {
                // The parameterless constructor leaves cookNeedTime at 0, which would finish on
                // the first UpdateTime. Shop.OnInit sets the real time through setCookTime.
                cookNeedTime = time;
            }

            public void Start(Order order)
            {
                // Reset runs first so a timer or done flag left from a previous order cannot carry
                // over.
                Reset();
                this.order = order;
                cooking = true;
            }

            internal void setCookTime(float time)
            {
                cookNeedTime = time;
            }

            public void UpdateTime(float timePassed)
            {
                duration += timePassed;
                // With cookNeedTime 3 and updates of 1.2 s, duration goes 1.2, 2.4, 3.6, and
                // isDone becomes true on the third update.
                if (!isDone && duration >= cookNeedTime)
                {
                    isDone = true;
                }
            }

            public void GiveUp()
            {
                Reset();
            }

            public void Reset()
            {
                duration = 0;
                cooking = false;
                isDone = false;
                order = null;
            }
        }

        /// <summary>
        /// Orders waiting for the cook, in arrival order. OnUpdate takes out one per frame, and
        /// only while the cook is free.
        /// </summary>
        public Queue<Order> penddingOrders = new Queue<Order>();
        //订单号，订单
        public Dictionary<int, CommodityPackage> commodityPackages = new Dictionary<int, CommodityPackage>();
        /// <summary>
        /// Only one cook exists, so non-urgent orders are prepared strictly one after another.
        /// </summary>
        readonly Cook cook = new Cook();
        /// <summary>
        /// Visitors in insertion order. QueueAdd keeps each visitor at most once.
        /// </summary>
        List<Visitor> waitQueue = new List<Visitor>();
        [SerializeField] private ShopData shopData;

        private int m_OrderCompletedCount = 0;
        private IslandMap.MapNode shoppingPoint;

        #region money addition and multi

        private MagicStoreKeeperDataCollection magicAddition;

        #endregion

        private CasherMoney CasherMoneyMonitor;
        private TextMeshPro m_TextMeshPro;
        private RollingMoney m_RollingMoney;

        public ShopData ShopData => shopData;
        
        private ShopGame Game => shopData.game;

        #region Commodity

        public CommodityData CommodityData => shopData.commodityData;

        /// <summary>
        /// Example: base price 100, card commodity addition 0.2 and profit addition 0.1 give 1.2 ×
        /// 1.1 = 1.32. A magic Addition of 0.5 with a per-commodity addition of 0 gives 1.5, so the
        /// price is 100 × 1.32 × 1.5 = 198.
        /// </summary>
        public Money CommodityPrice => shopData.CommodityPrice * CardProfitMulti * MagicProfitMulti;

        public float MakeTime => shopData.commodityData.makeTime;

        /// <summary>
        /// Same multipliers as CommodityPrice, applied to the price at the given level.
        /// </summary>
        public Money GetLevelCommodityPrice(int level)
        {
            return shopData.GetLevelCommodityPrice(level, null) * CardProfitMulti * MagicProfitMulti;
        }

        #endregion

        #region Upgrade

        public Money GetUpgradePrice(int toLevel)
        {
            // The card discount multiplies the raw price, so a discount of 0.8 on 1000 gives 800.
            float discount = GameEntry.Card.GetAdditionCalculator().GetShopUpgradeDiscount();
            return shopData.GetUpgradePrice(toLevel) * discount;
        }

        /// <summary>
        /// Price of the next single level. UpdateUpgradeFlag compares the game's money against it
        /// every frame.
        /// </summary>
        public Money upgradePrice => GetUpgradePrice(Level + 1);

        public int GetMaxUpgradeLevel()
        {
            float discount = GameEntry.Card.GetAdditionCalculator().GetShopUpgradeDiscount();
            return shopData.GetMaxUpgradeLevel(shopData.game.Money, discount);
        }

        /// <summary>
        /// With no magic keeper collection set, the multiplier is neutral (1).
        /// </summary>
        private float MagicProfitMulti => magicAddition != null
            ? (1 + magicAddition.Addition) * (magicAddition.GetAddition(CommodityData) + 1)
            : 1;

        #endregion

        public int Level => shopData.Level;

        /// <summary>
        /// Thirteen orders' worth of register money marks the heap as full.
        /// </summary>
        private Money CasherHeapFullValue => CommodityPrice * 13;

        public Money CasherMoney => shopData.money;

        public void SetupMagicKeeperAddition(MagicStoreKeeperDataCollection coll)
        {
            magicAddition = coll;
        }

        #region CardAddition

        private CardAdditionCalculator CardAddition;

        public void SetupCardCommodityAddition(CardAdditionCalculator addition)
        {
            CardAddition = addition;
        }

        /// <summary>
        /// Zero when no card calculator has been set.
        /// </summary>
        public float CardCommodityPriceAdditionRate => CardAddition?.GetAddition(shopData.commodityData) ?? 0f;


        private float CardProfitMulti => CardAddition != null
            ? (1 + CardAddition.GetAddition(shopData.commodityData)) * (1 + CardAddition.GetProfitAddition(1))
            : 1;

        #endregion

        /// <summary>
        /// Applies only the card commodity addition, unlike CommodityPrice, which also applies the
        /// profit and magic multipliers.
        /// </summary>
        public Money BaseCommodityPrice => shopData.commodityData.Price * (1f + CardCommodityPriceAdditionRate);

        public Money BaseCommodityPriceNextLevel =>
            ShopData.commodityData.NextLevelPrice * (1f + CardCommodityPriceAdditionRate);

        public int shopIndex => shopData.Index;

        /// <summary>
        /// Money earned per second of make time. For example, a price of 198 with a make time of 2
        /// gives 99.
        /// </summary>
        public Money ProductSpeed => CommodityPrice / MakeTime;

        public Visitor FirstVisitorNotPayInQueue
        {
            get
            {
                foreach (Visitor visitor in waitQueue)
                {
                    // Matches a visitor with no order at all, or with an order not yet paid. The
                    // first such visitor in queue order is returned, and null when every visitor
                    // has paid.
                    if (!visitor.buyOrder || visitor.buyOrder && !visitor.buyOrder.pay)
                    {
                        return visitor;
                    }
                }

                return null;
            }
        }

        public IslandMap.MapNode ShoppingPoint
        {
            get => shoppingPoint;
            internal set => shoppingPoint = value;
        }

        private Vector3 ReceiveMoneyTextPosition;
        private CollectMoneyEffect moneyEffect;

        public event EventHandler<ShopEventArgs> shopEventListener;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            // userData must be a ShopData. The placement and cook time set below depend on it.
            shopData = userData as ShopData;

            CachedTransform.localPosition = shopData.InitPosition;
            CachedTransform.rotation = shopData.InitRotation;
            CachedTransform.localScale = shopData.InitSize;

            // Must run before any order is started, or the cook's zero default finishes orders
            // instantly.
            cook.setCookTime(shopData.commodityData.makeTime);

            m_TextMeshPro = GetComponentInChildren<TextMeshPro>();
            m_RollingMoney = gameObject.GetOrAddComponent<RollingMoney>();
            // RollingMoney reports each intermediate value as text, and this delegate writes it
            // into the child TextMeshPro.
            m_RollingMoney.SetShowDelegate(txt => { m_TextMeshPro.text = txt; });
            // Cached once from the child named "shouyinji", so every bill text appears at that
            // point.
            ReceiveMoneyTextPosition = FindReceiveMoneyTextPosition();
            moneyEffect = CachedTransform.Find("money").GetComponent<CollectMoneyEffect>();
            // The visual effect starts hidden. Play and Progress updates drive it later.
            moneyEffect.MoneyEffect.SetActive(false);
        }

        private void UpdateMoneyHeap()
        {
            // Mathf.Lerp clamps its factor to 0–1. With a price of 10 the full value is 130, so 65
            // in the register gives 0.5 and 260 still gives 1.
            moneyEffect.Progress = Mathf.Lerp(0, 1f, CasherMoney / CasherHeapFullValue);
        }

        private Vector3 FindReceiveMoneyTextPosition()
        {
            return CachedTransform.Find("shouyinji").position;
        }

        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
            // Order of checks: an urgent order already in the cook is packaged immediately;
            // otherwise the timer advances and packages when done. Only when the cook is idle is
            // the next queued order taken.
            if (cook.Cooking)
            {
                // An order can become urgent after cooking began (SetUrgent or a paid order). This
                // check skips the rest of its cooking time.
                if (cook.order.urgent)
                {
                    CreateCommodityPackage(cook.order);
                    cook.Reset();
                    return;
                }

                cook.UpdateTime(elapseSeconds);
                if (cook.IsDone)
                {
                    CreateCommodityPackage(cook.order);
                    cook.Reset();
                }
            }
            else if (penddingOrders.Count > 0)
            {
                Order order = penddingOrders.Dequeue();
                // Urgent orders bypass the cook entirely, so the cook stays free for the next
                // frame.
                if (order.urgent)
                {
                    CreateCommodityPackage(order);
                }
                else
                {
                    cook.Start(order);
                }
            }

            // Runs every frame, whether or not any order work happened.
            UpdateUpgradeFlag();
        }

        private void UpdateUpgradeFlag()
        {
            if (UpgradeFlagEnabled && this.Game.Money >= upgradePrice)
            {
                ShowUpgradeFlag();
            }
            else
            {
                HideUpgradeFlag();
            }
        }

        private void ShowUpgradeFlag()
        {
            // The flag entity is requested only once. −1 means no request has been made yet.
            if (m_UpgradeFlagEntityId == -1)
            {
                m_UpgradeFlagEntityId = GameEntry.Entity.ShowUpgradeFlag(new ShopUpgradeFlagData(Entity));
            }

            // The entity arrives asynchronously and is stored by OnAttached. Until then there is
            // nothing to show.
            if (m_UpgradeFlag != null)
            {
                m_UpgradeFlag.Show();
            }
        }

        private void HideUpgradeFlag()
        {
            // Nothing to hide if the flag was never requested.
            if (m_UpgradeFlagEntityId == -1)
            {
                return;
            }

            if (m_UpgradeFlag != null)
            {
                m_UpgradeFlag.Hide();
            }
        }

        protected override void OnAttached(EntityLogic childEntity, Transform parentTransform, object userData)
        {
            base.OnAttached(childEntity, parentTransform, userData);

            if (childEntity is ShopUpgradeFlag flag)
            {
                m_UpgradeFlag = flag;
                // Places the flag 10 units above the shop.
                m_UpgradeFlag.CachedTransform.position = CachedTransform.position + new Vector3(0, 10, 0);
            }
        }

        /// <summary>
        /// Returns false and leaves the queue unchanged if the visitor is already in it.
        /// </summary>
        public bool QueueAdd(Visitor visitor)
        {
            if (waitQueue.Contains(visitor))
            {
                return false;
            }

            waitQueue.Add(visitor);
            return true;
        }

        public bool QueueRemove(Visitor visitor)
        {
            return waitQueue.Remove(visitor);
        }

        protected void InvokeEvent(ShopEventArgs eventArgs)
        {
            if (shopEventListener != null)
            {
                shopEventListener(this, eventArgs);
            }
        }

        private void ReceiveMoney(Money money)
        {
            // Adds to the shop's own register, not to the game's money.
            shopData.money.Add(money);
            InvokeEvent(new MoneyChangedEventArgs(this, money, shopData.money));
            // The value is set without a rolling tween, so the register text jumps straight to the
            // new total.
            RefreshCasherMoney(false);

            var moneyTextData = new BillMoneyTextData(this, money);
            moneyTextData.ShowPosition = ReceiveMoneyTextPosition;
            moneyTextData.forward = CachedTransform.forward;
            GameEntry.Entity.ShowBillMoneyText(moneyTextData);

            UpdateMoneyHeap();
        }

        public Money DeliveryMoney(Money capacity, Vector3 position, float deliveryDuration)
        {
            // Hands over at most `capacity`. With a capacity of 50 and 30 in the register, 30 is
            // removed and the event carries −30. With an empty register, nothing changes and 0 is
            // returned.
            Money ret = Money.Min(capacity, CasherMoney);
            if (ret > 0)
            {
                shopData.money.Minus(ret);
                InvokeEvent(new MoneyChangedEventArgs(this, -ret, shopData.money));
                RefreshCasherMoney();

                moneyEffect.Play(position, deliveryDuration);

                UpdateMoneyHeap();
            }

            return ret;
        }

        internal FoodData CreateCommodity()
        {
            return new FoodData(CommodityData);
        }

        /// <summary>
        /// Dictionary.Add throws if the same order id is packaged twice, so each order must reach
        /// this method only once.
        /// </summary>
        internal CommodityPackage CreateCommodityPackage(Order order, FoodData fd = null)
        {
            if (fd == null)
            {
                fd = CreateCommodity();
            }

            var package = new CommodityPackage(order, fd);
            commodityPackages.Add(order.orderId, package);
            return package;
        }

        #region 交易

        /// <summary>
        /// 创建订单
        /// </summary>
        /// <param name="visitor">访客</param>
        /// <param name="payNow">立即交易</param>
        public Order CreateOrder(Visitor visitor, bool payNow = false)
        {
            // The order captures the current CommodityPrice and the shop and visitor entity ids.
            var order = new Order(Entity.Id, visitor.Entity.Id, CommodityPrice);
            if (payNow)
            {
                // Payment is taken before packaging, so the package's order is already marked
                // paid.
                ReceiveOrderMoney(visitor, order);
                CreateCommodityPackage(order);
            }
            else
            {
                // Unpaid orders wait here until OnUpdate hands them to the cook or packages them
                // directly.
                penddingOrders.Enqueue(order);
            }

            return order;
        }

        public bool ReceiveOrderMoney(Visitor visitor, Order order)
        {
            // Paying twice is refused with a warning, so a visitor is never charged twice for one
            // order.
            if (order.pay)
            {
                Log.Warning(GameFramework.Utility.Text.Format(
                    "[Shop]ReceiveOrderMoney failed, visitor has pay. shop index:{2} visitor id:{0} order id:{1}",
                    visitor.Entity.Id, order.orderId, shopIndex));
                return false;
            }

            // The visitor is charged the stored order price, not the current price.
            visitor.Pay(order.price);
            ReceiveMoney(order.price);
            order.SetPay();
            m_OrderCompletedCount++;
            return true;
        }

        public CommodityPackage GetCommodity(Visitor visitor, Order order)
        {
            int orderId = order.orderId;
            // Null means the order has not been packaged yet, so the caller can try again later.
            if (!commodityPackages.TryGetValue(orderId, out var package))
            {
                return null;
            }

            // Collecting an unpaid package charges for it here, so goods are never handed over
            // without payment.
            if (!package.order.pay)
            {
                ReceiveOrderMoney(visitor, order);
            }

            // Removed before the owner is set, so a package can be collected at most once.
            commodityPackages.Remove(orderId);
            if (package.foodData == null)
            {
                Log.Warning($"[GetCommodity]package is empty. shop:{shopIndex} " +
                            $"visitor:{visitor.Entity.Id} orderId:{orderId}");
            }
            else
            {
                package.foodData.SetOwner(visitor);
            }

            return package;
        }

        #endregion

        /// <summary>
        /// 寿司店升级
        /// </summary>
        /// <param name="toLevel"></param>
        /// <returns></returns>
        public bool Upgrade(int toLevel)
        {
            // Only upgrades to a strictly higher level are allowed.
            if (toLevel <= shopData.Level)
            {
                return false;
            }

            Money price = GetUpgradePrice(toLevel);
            // Money is spent before the level changes. If the game cannot pay, nothing is altered.
            if (!shopData.game.UseMoney(price))
            {
                return false;
            }

            int formLevel = Level;
            shopData.Level = toLevel;
            // The counter event carries the number of levels gained, so going from 3 to 5 reports
            // 2.
            Game.InvokeEvent(new ShopGame.UpgradeCounterEventArgs(Game, toLevel - formLevel));
            InvokeEvent(new UpgradeEventArgs(this, formLevel, toLevel));

            return true;
        }

        /// <summary>
        /// 美食等级升级
        /// </summary>
        public bool UpgradeCommodity()
        {
            bool ret = false;
            var needCoin = CommodityData.UpgradeCost;
            // UseMoney is evaluated only when the commodity is upgradeable, so no money is taken
            // otherwise.
            if (CommodityData.Upgradeable && Game.UseMoney(needCoin))
            {
                ret = CommodityData.Upgrade();
            }

            // The research event fires only when CommodityData.Upgrade reports success.
            if (ret)
            {
                Game.InvokeEvent(new ShopGame.ShopGameEventCommodityResearch(Game, CommodityData));
            }

            return ret;
        }

        public void ReduceCommodityUpgradeTime()
        {
            shopData.commodityData.ReduceUpgradeTime();
        }

        public bool FinishCommodityUpgradeByCoin()
        {
            // Coins can only finish an upgrade already in progress.
            if (!CommodityData.Upgrading)
            {
                return false;
            }

            int needCoin = CommodityData.FinishUpgradeCoin;
            if (Game.UseCoin(needCoin))
            {
                CommodityData.FinishUPgrade();
                return true;
            }

            return false;
        }

        public bool MoneyEnough(int toLevel)
        {
            return shopData.game.Money >= GetUpgradePrice(toLevel);
        }

        public bool MoneyEnough(Money money)
        {
            return shopData.game.Money >= money;
        }

        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            int charactorId = shopData.Config.CharactorId;
            // Looks up the keeper's character row from the shop config and shows a store keeper
            // entity linked to this shop's entity id.
            var dr = GameEntry.DataTable.GetCharactors().GetDataRow(charactorId);
            GameEntry.Entity.ShowStoreKeeper(new StoreKeeperData(dr, Entity.Id));
            // Animates the register display to the stored amount on each show.
            RefreshCasherMoney(true);
            if (shopData.IsNew)
                PlayEff();
        }

        public void PlayEff()
        {
            // Requires a child named "OpenEffect" with a ParticleSystem.
            CachedTransform.Find("OpenEffect").GetComponent<ParticleSystem>().Play();
            GameEntry.Sound.PlaySound((int)SoundExtension.Type.upgrade);
        }

        private void RefreshCasherMoney(bool tween = true)
        {
            if (tween)
            {
                m_RollingMoney?.ToValue(shopData.money);
            }
            else
            {
                m_RollingMoney?.SetValue(shopData.money);
            }
        }

        protected override void OnHide(object userData)
        {
            base.OnHide(userData);
            // Dropping all subscribers means listeners from an earlier show cannot receive events
            // after the entity is reused.
            shopEventListener = null;

            CommodityData?.Dispose();
        }

        #region ShopEventArgs

        public class ShopEventArgs : EventArgs
        {
            public readonly Shop shop;

            public ShopEventArgs(Shop s)
            {
                shop = s;
            }
        }

        public class UpgradeEventArgs : ShopEventArgs
        {
            public readonly int FromLevel;
            public readonly int Level;

            public UpgradeEventArgs(Shop s, int fromLevel, int level) : base(s)
            {
                FromLevel = fromLevel;
                Level = level;
            }
        }

        public class MoneyChangedEventArgs : ShopEventArgs
        {
            public readonly Money money;
            public readonly Money total;

            public MoneyChangedEventArgs(Shop shop, Money m, Money t) : base(shop)
            {
                money = m;
                total = t;
            }
        }

        #endregion

        #region upgrade flag

        private bool UpgradeFlagEnabled => Game.funcSwitch.ShopUpgradeFlag;

        /// <summary>
        /// −1 until ShowUpgradeFlag requests the flag entity.
        /// </summary>
        private int m_UpgradeFlagEntityId = -1;

        private ShopUpgradeFlag m_UpgradeFlag;

        #endregion
    }

    /// <summary>
    /// 美食包装
    /// </summary>
    public class CommodityPackage
    {
        public Shop.Order order;
        public FoodData foodData;

        public CommodityPackage(Shop.Order order, FoodData fd)
        {
            this.order = order;
            this.foodData = fd;
        }

        public void SetCommodity(FoodData fd)
        {
            foodData = fd;
        }
    }
}
