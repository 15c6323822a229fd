/*
 * Holds a manager's level and attributes and prices level-ups. A level lv costs 50000 * lv.
 * GetUpgradeCost adds those costs over a range of levels, UpgradeLevel compares that total with
 * the given money and, if enough, sets the level and attribute, and GetMaxUpgradeLevel works out
 * how many levels in a row the money can buy.
 */
using System;

using TalteNor.Math;
using SettlersEngine;
using UnityEngine;

namespace Restaurant.Game
{
    [System.Serializable]
    public class ManagerAttribute
    {
        public float MoveSpeed = 2;
        public float CollectTime = 1;
        /// <summary>
        /// Equal to int.MaxValue.
        /// </summary>
        public Money Capacity = new Money(2147483647);
    }

    /// <summary>
    /// 经理数据
    /// </summary>
    [System.Serializable]
    public class ManagerData
    {
        public class UpgradeResult
        {
            /// <summary>
            /// A failed upgrade returns an instance with these defaults: IsOk false and no cost.
            /// </summary>
            public bool IsOk = false;
            public Money cost;
            public int FromLevel;
            public int ToLevel;
        }
        public int Level;

        /// <summary>
        /// 经理属性
        /// </summary>
        private ManagerAttribute attribute = null;
        /// <summary>
        /// Null until the first successful UpgradeLevel.
        /// </summary>
        public ManagerAttribute Attribute => attribute;

        /// <summary>
        /// 获取玩家指定升级至某等级的金钱需要消耗的金钱
        /// </summary>
        /// <param name="toLv"></param>
        /// <returns></returns>
        public Money GetUpgradeCost(int toLv)
        {
            var money = new Money();
            // Adds the cost of each level above the current one: from Level 2 to toLv 4 this is
            // 150000 + 200000 = 350000. A toLv at or below Level gives zero.
            for (int lv = Level + 1; lv <= toLv; lv++)
            {
                money.Add(CalcUpgradeCost(lv));
            }
            return money;
        }

        /// <summary>
        /// 升级等级
        /// </summary>
        /// <param name="m">玩家金钱</param>
        /// <param name="lv">代升级等级</param>
        /// <returns>更新是否成功, </returns>
        public UpgradeResult UpgradeLevel(Money m, int lv)
        {
            var cost = GetUpgradeCost(lv);
            // m is only compared, never reduced here; the cost to charge comes back in the result.
            if (m >= cost)
            {
                int old = Level;
                Level = lv;
                attribute = GetLevelAttribute(Level);

                return new UpgradeResult
                {
                    IsOk = true,
                    cost = cost,
                    FromLevel = old,
                    ToLevel = lv,
                };
            }
            return new UpgradeResult();
        }

        /// <summary>
        /// 获取可以购买的部分等级
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        public int GetMaxUpgradeLevel(Money m)
        {
            // A new Money built from m.Value is used, so Minus leaves the caller's m as it was.
            var cost = new Money(m.Value);
            int lv = Level;
            while (true)
            {
                // Greedy walk: from Level 0 with 160000, level 1 costs 50000 (110000 left), level
                // 2 costs 100000 (10000 left), and level 3 costs 150000, more than what is left,
                // so the result is 2.
                var nLvCost = CalcUpgradeCost(lv + 1);

                if (nLvCost > cost)
                {
                    break;
                }
                cost.Minus(nLvCost);
                lv++;
                // Stops once the money is used up exactly, since every further level costs more
                // than zero.
                if (cost <= Money.Zero)
                {
                    break;
                }
            }

            return lv;
        }

        /// <summary>
        /// 花费计算
        /// </summary>
        /// <param name="lv"></param>
        /// <returns></returns>
        private static Money CalcUpgradeCost(int lv)
        {
            // The cost grows linearly with the target level.
            return new Money(50000 * lv);
        }

        /// <summary>
        /// 等级属性
        /// </summary>
        /// <param name="lv"></param>
        /// <returns></returns>
        private static ManagerAttribute GetLevelAttribute(int lv)
        {
            // Every level gets the same default attribute values.
            return new ManagerAttribute();
        }

    }
}
