/*
 * Collects the game's fixed tuning values in nested static classes: gameplay timings, costs and
 * speeds, asset load priorities, save keys and a sound id, plus the currency kinds. Callers read
 * them by path, such as Constant.GameConfig.LoadingTime. The const values are copied into calling
 * code when it compiles. The TimeSpan values are static readonly because a struct like TimeSpan
 * cannot be const. PromotionTimeAddStep and AwardTime are plain static fields, so any code may
 * change them at run time.
 */
using System;
using GameFramework;
using UnityEngine;

namespace Restaurant
{
    /// <summary>
    /// 游戏中的常量配置
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// The offline-profit cap of int.MaxValue seconds is about 68 years, so in practice offline
        /// time has no cap.
        /// </summary>
        public static class GameConfig
        {
            /// <summary>
            /// 游客出现的间隔最小值
            /// </summary>
            public const float VisitorComeInterval = 0.8f;

            /// <summary>
            /// 计算离线收益的最小时间，单位是秒
            /// </summary>
            public const int MinOfflineProfitSeconds = 5;

            /// <summary>
            /// 游客购物结束排队的最大等待时间，单位是秒
            /// </summary>
            public const float VisitorShoppingJoinQueueWaitTimeMax = 2;

            /// <summary>
            /// 计算离线收益的最大时间，单位是秒
            /// </summary>
            public const int MaxOfflineProfileSeconds = int.MaxValue;

            /// <summary>
            /// 加载界面时间，单位是秒
            /// </summary>
            public const int LoadingTime = 5;

            /// <summary>
            /// 用钻石加速商品产出时间的兑换比率
            /// </summary>
            public const int CommodityUpgradeCoinTimeExchangeRate = 240;

            /// <summary>
            /// 解锁商店需要消耗的最小钻石数量
            /// </summary>
            public const int UnlockShopCoinMin = 3;

            /// <summary>
            /// 解锁商店需要消耗的最大钻石数量
            /// </summary>
            public const int UnlockShopCoinLimit = 30;

            /// <summary>
            /// 商品抵押给经理时能瞬间收获商品的时间，时间越多，抵押时间越短
            /// </summary>
            public static readonly TimeSpan CommodityUpgradeReduceTimeSpan = new TimeSpan(0, 30, 0);

            /// <summary>
            /// 购买经理将抵押金额兑换成现金的增长时间
            /// </summary>
            public static readonly TimeSpan MortgageTurboTime = new TimeSpan(0, 5, 0);

            /// <summary>
            /// These two mortgage collect-money durations bound a range from 1.5 to 3 and are plain
            /// floats, unlike the TimeSpan mortgage values above.
            /// </summary>
            public const float MortgageCollectMoneyDurationMin = 1.5f;

            public const float MortgageCollectMoneyDurationMax = 3;

            /// <summary>
            /// 每天增长的最大加成时间
            /// </summary>
            public static readonly TimeSpan PromotionTimeMax = new TimeSpan(20, 0, 0);

            /// <summary>
            /// 每天增长的加成时间的递增量
            /// </summary>
            public static TimeSpan PromotionTimeAddStep = new TimeSpan(4, 0, 0);

            /// <summary>
            /// 获取奖励之后等待的时间
            /// </summary>
            public static float AwardTime = 30;

            /// <summary>
            /// The collect-money effect durations follow the same pattern: Max 1.9 and Min 1.1, so
            /// the range is 0.8 wide.
            /// </summary>
            public const float CollectMoneyEffectMaxDuration = 1.9f;
            public const float CollectMoneyEffectMinDuration = 1.1f;
            /// <summary>
            /// Leaving visitors move a third faster than shopping ones, 8 against 6.
            /// </summary>
            public const float VisitorShoppingMoveSpeed = 6f;
            public const float VisitorLeaveMoveSpeed = 8f;
        }

        /// <summary>
        /// Priorities given to the framework's asset loads, where a higher number is served first.
        /// Config, data tables and dictionaries at 100 load before fonts and UI forms at 50, and
        /// scenes at 0 come last. When values are equal, the loader decides the order.
        /// </summary>
        public static class AssetPriority
        {
            public const int ConfigAsset = 100;

            public const int DataTableAsset = 100;

            public const int DictionaryAsset = 100;

            public const int FontAsset = 50;

            public const int MusicAsset = 20;

            public const int SceneAsset = 0;

            public const int SoundAsset = 30;

            public const int UIFormAsset = 50;

            public const int UISoundAsset = 30;

            public const int MyAircraftAsset = 90;

            public const int AircraftAsset = 80;

            public const int ThrusterAsset = 30;

            public const int WeaponAsset = 30;

            public const int ArmorAsset = 30;

            public const int BulletAsset = 80;

            public const int AsteroiAsset = 80;

            public const int EffectAsset = 80;
        }

        /// <summary>
        /// 用于保存数据的 Key
        /// </summary>
        public static class DataSaveKey
        {
            /// <summary>
            /// Each string is a storage key. Renaming one makes the game look under a new key and
            /// miss data saved under the old one.
            /// </summary>
            public const string Achievement = "Achievement";

            /// <summary>
            /// 玩家数据
            /// </summary>
            public const string PlayerData = "PlayerData";

            /// <summary>
            /// 场景卡牌数据
            /// </summary>
            public const string PlayerCardData = "PlayerCardData";

            /// <summary>
            /// 荒岛数据
            /// </summary>
            public const string IslandData = "IslandData";

            /// <summary>
            /// 引导步骤
            /// </summary>
            public const string GuideStep = "GuideStep";
        }

        /// <summary>
        /// 声音常量
        /// </summary>
        public static class Sound
        {
            public const int PayMoney = 104;
        }
    }

    /// <summary>
    /// The fixed values 0 and 1 keep each stored currency kind's meaning if the members are
    /// reordered.
    /// </summary>
    [Serializable]
    public enum CurrencyType
    {
        Coin = 0,
        Money = 1
    }
}
