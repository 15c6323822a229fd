/*
 * Holds one card's progress, its level and spare copies, on top of its table row. Add takes in
 * copies; the first copy unlocks the card at level 1, and CanUpgrade is raised once enough spares
 * are held. Upgrade then spends those spares. The row itself is not stored: it is looked up again
 * from the saved id after deserialization, so the data table must be loaded first.
 */
using System;
using GameFramework.DataTable;
using UnityEngine;

namespace Restaurant
{
    [Serializable]
    public class CardData: ISerializationCallbackReceiver
    {
        /// <summary>
        /// Table row; not serialized, restored from _cardId.
        /// </summary>
        private DRCard cfg;

        public DateTime Unlocktime;

        [SerializeField]
        public int num = 0;
        [SerializeField]
        private int level = 0;
        public bool CanUpgrade = false;
        [SerializeField]
        private int _cardId;

        public int CardId => cfg.Id;

        public string Title => cfg.Title;

        public CardType cardType => cfg.CardType; 

        /// <summary>
        /// Shows the effect as a percentage: 0.35 appears as 35.
        /// </summary>
        public string Desc => GameFramework.Utility.Text.Format(cfg.Desc, effect*100f, "");

        public int Rare => cfg.Rare;
        public float effect { get {
                // Card 203 follows a fixed curve: level 1 gives 0.35, 2 gives 0.6, 3 gives 0.7, 4
                // gives 0.8, 5 gives 0.85, and any other level, 0 included, gives 0.9.
                if (CardId == 203)
                {
                    switch (level)
                    {
                        case 1:
                            return 0.35f;
                        case 2:
                            return 0.6f;
                        case 3:
                            return 0.7f;
                        case 4:
                            return 0.8f;
                        case 5:
                            return 0.85f;
                        default:
                            return 0.9f;
                    }
                }
                // Other cards scale linearly: level 3 with a row value of 0.05 gives 0.15, and
                // level 0 gives 0.
                return level * this.cfg.Value;
            } }
        public int EffectCommodityId => cfg.CommodityId;
        /// <summary>
        /// 所在岛屿
        /// </summary>
        public int IslandId => cfg.IslandId;
        /// <summary>
        /// 等级
        /// </summary>
        public int Level => level;
        /// <summary>
        /// 是否解锁
        /// </summary>
        public bool Unlocked => level > 0;
        /// <summary>
        /// 用于升级的卡片数量
        /// </summary>
        public int LevelCardNum => Mathf.Min(num, UpgradeCardNum);
        /// <summary>
        /// 升到下一级需要的卡片数量
        /// </summary>
        public int UpgradeCardNum
        {
            get
            {
                // Cost of the next level: 2 copies at level 1, 5 at level 2 and 10 at any other
                // level, level 0 included.
                switch (level)
                {
                    case 1:
                        return 2;
                    case 2:
                        return 5;
                    default:
                        return 10;
                }
            }
        }
        public int Add(int val=1)
        {
            num += val;
            // The first copy unlocks the card instead of being kept: a new card given 3 copies
            // ends at level 1 with 2 spares, which meets the level-1 cost of 2 and sets
            // CanUpgrade.
            if(level == 0)
            {
                level = 1;
                num--;
            }
            // Add only ever sets CanUpgrade; only Upgrade clears it.
            if(this.LevelCardNum >= UpgradeCardNum)
            {
                CanUpgrade = true;
            }
            return this.num;
        }

        public CardData()
        {
            
        }
        public CardData(DRCard drCard, int lv=0)
        {
            this.cfg = drCard;
            this.level = lv;
        }

        /// <summary>
        /// 卡牌升级，升一级
        /// </summary>
        /// <returns>true:升级成功</returns>
        public bool Upgrade()
        {
            if (!this.CanUpgrade)
            {
                return false;
            }

            // Spends the current level's cost before raising the level: level 1 with 2 spares
            // becomes level 2 with 0, and CanUpgrade turns false against the new cost of 5.
            num -= UpgradeCardNum;
            level++;
            CanUpgrade = LevelCardNum >= UpgradeCardNum;

            return true;
        }

        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
            // Needs cfg set, either from the constructor's row or from an earlier deserialization,
            // or reading its Id throws.
            _cardId = cfg.Id;
        }

        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            // Restores the row from the saved id, then raises CanUpgrade if the saved spares cover
            // the cost; this never clears it.
            cfg = GameEntry.DataTable.GetDataTable<DRCard>().GetDataRow(_cardId);
            if (LevelCardNum >= UpgradeCardNum)
            {
                CanUpgrade = true;
            }
        }
    }
}
