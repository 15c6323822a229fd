/*
 * Derives level-based numbers for MortgageManagerData and ShopData from their data-table rows. For
 * the manager these are capacity, move and collect times and upgrade cost; for a shop they are
 * commodity price, profit speed and upgrade cost. Both grow with level through powers that step
 * every 25 or 50 levels. MortgageManagerData caches its numbers in UpdateLevelAttribute, which the
 * constructor, SetLevel, both AddAddition overloads and OnAfterDeserialize rerun; Capacity alone
 * is worked out on each read. Both types read GameEntry.DataTable after Unity deserialization, so
 * the tables must already be loaded when saved data is read.
 */
using System;
using System.Collections.Generic;
using GameFramework.Event;
using UnityEngine;
using TMPro;
using GameFramework.Fsm;
using DG.Tweening;
using TalteNor.Components;
using UnityGameFramework.Runtime;
using Object = UnityEngine.Object;

namespace Restaurant.Game
{
    [Serializable]
    public class MortgageManagerData : EntityData, ISerializationCallbackReceiver
    {
        private DRMortgageManager BaseAttribute;
        [SerializeField]
        private int level = 1;
        [SerializeField]
        private long m_TurboTimeTicks = -1;
        private bool m_Turbo;
        private readonly List<IMortgageManagerAddition> m_AdditionCollection = new List<IMortgageManagerAddition>();
        private IAddition m_MagicStoreKeeperAddition;
        private DateTime m_TurboTimeDeadLine;

        public int Level => level;
        public float MoveTime { get; private set; }
        public Money Capacity => BaseLevelCapacity * TotalCapacityMulti;
        public Money UpgradeCost { get; private set; }
        public float CollectTime { get; private set; }
        private Money BaseLevelCapacity;
        /// <summary>
        /// The product of (1 + capacity addition) over all additions, or 1 with none; two additions
        /// of 0.2 and 0.5 give 1.2 × 1.5 = 1.8.
        /// </summary>
        private float TotalCapacityMulti
        {
            get
            {
                float multi = 1;
                foreach (var addition in m_AdditionCollection)
                {
                    multi *= (1 + addition.GetCapacityAddition());
                }

                return multi;
            }
        }
        /// <summary>
        /// The product of (1 - move addition), so each addition shortens the move time; additions
        /// of 0.1 and 0.2 give 0.9 × 0.8 = 0.72.
        /// </summary>
        private float TotalMoveSpeedUpRate
        {
            get
            {
                float multi = 1;
                foreach (var addition in m_AdditionCollection)
                {
                    multi *= (1 - addition.GetMoveSpeedAddition());
                }

                return multi;
            }
        }

        public MortgageManagerData(int mortgageId = 1, int lv = 1)
        {
            // The row is looked up by mortgageId, and the level is set before UpdateLevelAttribute
            // reads it.
            var cfg = GameEntry.DataTable.GetDataTable<DRMortgageManager>().GetDataRow(mortgageId);
            BaseAttribute = cfg;
            level = lv;
            UpdateLevelAttribute();
        }

        public void SetLevel(int lv)
        {
            level = lv;
            UpdateLevelAttribute();
        }

        private void UpdateLevelAttribute()
        {
            // MoveTime is cached with the additions applied at this moment. A later change in an
            // addition's value only shows after the next rerun, while Capacity applies additions
            // on every read and CollectTime ignores them.
            BaseLevelCapacity = CalcLevelCapacity(BaseAttribute, level);
            MoveTime = CalcLevelMoveTime(BaseAttribute, level) * TotalMoveSpeedUpRate;
            CollectTime = CalcLevelCollectTime(BaseAttribute, level);
            // UpgradeCost is the price of the next level, level + 1.
            UpgradeCost = CalcLevelCost(BaseAttribute, level + 1);
        }

        public MortgageManagerData GetLevelData(int lv)
        {
            // The copy is always built from row 1 at level lv and shares this instance's addition
            // objects, so previews reflect the same multipliers.
            var data = new MortgageManagerData(1, lv);
            data.AddAddition(m_AdditionCollection);
            return data;
        }

        /// <summary>
        /// 增幅的级数
        /// </summary>
        public int PowerStepLevelCount
        {
            get
            {
                // Capacity steps every 25 levels up to level 149 and every 50 after that.
                if (level <= 149) return 25;
                return 50;
            }
        }

        /// <summary>
        /// The position inside the current step; level 60 gives 60 % 25 = 10, and level 160 gives
        /// 160 % 50 = 10.
        /// </summary>
        public int PowerStep => level % PowerStepLevelCount;

        private static float CalcLevelMoveTime(DRMortgageManager baseAttr, int lv)
        {
            // lv/9 is integer division, so the move time drops by 0.01 s every 9 levels and never
            // goes below 1.5 s. With BaseSpeed 3 at level 100, 100/9 = 11 gives 2.89 s.
            return Math.Max(baseAttr.BaseSpeed - lv/9 * 0.01f ,1.5f);
        }

        private static Money CalcLevelCapacity(DRMortgageManager baseAttr, int lv)
        {
            var toPower = 1d;
            // Below 149, capacity triples every 25 levels; level 60 gives 3^2 = 9, so base × 9 ×
            // 60. From 149 on, 243 = 3^5 carries on the curve and then grows 5× every 50 levels.
            // Level 149 gives 243 × 5^0, and level 150 gives 243 × 5 = 1215.
            if (lv < 149)
            {
                toPower = Math.Pow(3, lv/25);
            }
            else
            {
                toPower = 243 * Math.Pow(5, lv/50-2);
            }
            return new Money(baseAttr.BaseCapacity.Value * toPower * lv);
        }
        public Money GetUpgradeCost(int toLevel)
        {
            var money = new Money();
            // Sums the cost of each level from Level + 1 to toLevel. A toLevel at or below Level
            // returns zero Money.
            for (int lv = Level+1; lv <= toLevel; lv++)
            {
                money.Add(CalcLevelCost(BaseAttribute, lv));
            }

            return money;
        }

        /// <summary>
        /// 根据传入的钱，计算可升级到的最大等级
        /// </summary>
        /// <param name="m">可使用的金额</param>
        /// <returns></returns>
        public int GetMoneyMaxUpgradeLevel(Money m)
        {
            var costSum = new Money();
            var toLevel = Level;
            var stackCount = 0;
            while (true)
            {
                //需要确定当前的等级成本+已经检查的等级成本，小于总持有金额
                var lv = toLevel + 1;
                // Costs pile up level by level, and the loop stops at the first level whose
                // running sum exceeds m. A sum exactly equal to m still counts as affordable. With
                // BaseCost 100, Factor 1.1, Level 1 and m 300, levels 2 and 3 cost 121 + 133.1 =
                // 254.1, and adding level 4 reaches 400.51, so the result is 3.
                costSum.Add(CalcLevelCost(BaseAttribute, lv));
                
                if (costSum > m)
                {
                    break;
                }

                toLevel = lv;

                stackCount++;
                // The walk stops after 1000 levels gained, even if more are affordable.
                if (stackCount >= 1000)
                {
                    break;
                }
            }

            return toLevel;
        }

        private static float CalcLevelCollectTime(DRMortgageManager baseAttr, int lv)
        {
            // Collect time drops by 0.01 s every 8 levels (integer division) and never goes below
            // 0.2 s.
            return Math.Max(baseAttr.BaseLoadSpeed - lv/8 * 0.01f, 0.2f);
        }

        public static Money CalcLevelCost(DRMortgageManager baseAttr, int lv)
        {
            // BaseCost × Factor^lv; BaseCost 100 with Factor 1.1 gives 121 at level 2.
            return baseAttr.BaseCost*Math.Pow(baseAttr.Factor, lv);
        }
        
        public void AddAddition(List<IMortgageManagerAddition> additions)
        {
            // Additions are appended with no duplicate check, so the same addition added twice
            // multiplies twice.
            m_AdditionCollection.AddRange(additions);
            UpdateLevelAttribute();
        }

        public void AddAddition(IMortgageManagerAddition addition)
        {
            m_AdditionCollection.Add(addition);
            UpdateLevelAttribute();
        }

        /// <summary>
        /// The default deadline, DateTime.MinValue, is always in the past, so turbo is off until
        /// AddTurboTime is called. turboLeftTime turns negative once the deadline passes.
        /// </summary>
        public bool turbo => m_TurboTimeDeadLine >= DateTime.Now;

        public TimeSpan turboLeftTime => m_TurboTimeDeadLine - DateTime.Now;
        public void AddTurboTime(TimeSpan ts)
        {
            // The deadline is reset to now + ts, so calling this during a turbo replaces the
            // remaining time rather than adding to it.
            m_TurboTimeDeadLine = DateTime.Now.AddTicks(ts.Ticks);
        }

        public void OnBeforeSerialize()
        {
            // An unset deadline saves 0 ticks, which the > 0 check on load skips, so turbo stays
            // off.
            m_TurboTimeTicks = m_TurboTimeDeadLine.Ticks;
        }
        public void OnAfterDeserialize()
        {
            // A saved level of 0 or below is raised to 1. The row is always row 1, because
            // BaseAttribute itself is not a serialized field.
            if (level <= 0) level = 1;
            BaseAttribute = GameEntry.DataTable.GetDataTable<DRMortgageManager>().GetDataRow(1);
            UpdateLevelAttribute();

            if (m_TurboTimeTicks > 0)
            {
                // Ticks are from DateTime.Now, so the deadline is restored in local time.
                m_TurboTimeDeadLine = new DateTime(m_TurboTimeTicks);
            }
        }
    }


    /// <summary>
    /// Carries a ShopData together with a callback to run on completion.
    /// </summary>
    public class ShopBoxData:EntityData
    {
        public ShopData Data;
        public Action Complete;


        public ShopBoxData(ShopData dat, Action complete)
        {
            Data = dat;
            Complete = complete;
        }
    }


    [Serializable]
    public class ShopData : ShopDataBase
    {
        /// <summary>
        /// Profit per second is the current-level price divided by the commodity's make time; a
        /// price of 900 made in 2.5 s gives 360.
        /// </summary>
        public Money profitSpeed => CommodityPrice / commodityData.makeTime;
        /// <summary>
        /// IsNew is not serialized, so it is false after loading.
        /// </summary>
        [NonSerialized]
        public bool IsNew;

        public Money CommodityPrice => GetLevelCommodityPrice(Level);

        public int Level
        {
            get => level;
            set => level = value;
        }

        [SerializeField]
        private int level = 1;

        public Money money = new Money(0d);
        public CommodityData commodityData = new CommodityData();
        public int PowerStepLevelCount = 25;


        /// <summary>
        /// Leaves commodityData at its default. OnAfterDeserialize fills it in when its commodity
        /// id differs from config's.
        /// </summary>
        public ShopData()
        {
            
        } 
        public ShopData(int commodityId)
        {
            UpdateCommodityConfig(commodityId);
        }

        public ShopData(ShopConfig cfg) : base(cfg)
        {
            // config.CommodityId is read only after the base constructor has run with cfg.
            UpdateCommodityConfig(config.CommodityId);
        }


        public Money GetCommodityPrice(CommodityData commodityData)
        {
            return GetLevelCommodityPrice(level, commodityData);
        }
        /// <summary>
        /// 所处的增幅阶层
        /// </summary>
        public int PowerStep => level % PowerStepLevelCount;

        public Money GetLevelCommodityPrice(int lv,CommodityData cd = null)
        {
            if(cd == null) cd = commodityData;
            // Price × MultiValue × lv × 3^(lv / PowerStepLevelCount), with integer division; price
            // 10, multiplier 1 and level 30 give 10 × 30 × 3 = 900.
            return cd.Price * config.MultiValue * lv * Math.Pow(3, lv/ PowerStepLevelCount);
        }
        internal Money GetUpgradePrice(int toLv)
        {
            var money = new Money();
            // Sums the upgrade price of each level from Level + 1 to toLv. A toLv at or below
            // Level gives zero.
            for (int lv = Level+1; lv <= toLv; lv++)
            {
                money.Add(GetLevelUpgradePrice(lv));
            }

            return money;
        }
        /// <summary>
        /// 根据传入的持有金额，计算可升级到的最大等级
        /// </summary>
        /// <param name="m">金额（已考虑了折扣）</param>
        /// <returns></returns>
        public int GetMaxUpgradeLevel(Money m,float discount = 1f)
        {
            var toLevel = Level;
            var costSum = new Money();
            while (true)
            {
                // Works like GetMoneyMaxUpgradeLevel, but each level's price is scaled by discount
                // before it is added; discount 0.8 turns 121 into 96.8.
                var nowCost = GetLevelUpgradePrice(toLevel+1) * discount;
                costSum.Add(nowCost);
                if (costSum > m) break;
                toLevel++;
            }

            return toLevel;
        }

        internal Money GetLevelUpgradePrice(int lv)
        {
            // BaseCost × Factor^lv from the shop's config, the same growth as the manager's costs.
            return config.BaseCost * Math.Pow(config.Factor, lv);
        }
        
        private void UpdateCommodityConfig(int commodityId)
        {
            var commodity = GameEntry.DataTable.GetDataTable<DRCommodity>()
                .GetDataRow(commodityId);
            // The commodity row is copied into commodityData, which holds the values used for
            // price and make time.
            commodityData.SetCommodityConfig(commodity);
        }
        
        
        protected override void OnAfterDeserialize()
        {
            base.OnAfterDeserialize();

            // The commodity data is reloaded only when the saved commodity id no longer matches
            // config's, so unchanged saves keep their loaded commodity values.
            if (commodityData.CommodityId != config.CommodityId)
            {
                UpdateCommodityConfig(config.CommodityId);
            }
            
        }
    }
}
