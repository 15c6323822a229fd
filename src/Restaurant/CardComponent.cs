/*
 * Owns the player's card collection. It builds one CardData per card-table row, overlays saved
 * progress, and saves unlocked cards to settings on pause and quit. Cards are added, upgraded and
 * drawn through this component. Each change that can alter bonuses pushes the card dictionary into
 * the addition calculator, if one has been created. Load must run after the DRCard data table is
 * loaded, because InitCards and each saved card's deserialization both read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameFramework;
using Restaurant.Util;
using UnityEngine;
using UnityGameFramework.Runtime;
using Utility = GameFramework.Utility;

namespace Restaurant
{
    public class CardComponent : GameFrameworkComponent
    {
        #region 读档
        /// <summary>
        /// Stores the card dictionary as index-aligned id and card arrays, since Unity
        /// serialization does not store Dictionary fields.
        /// </summary>
        [Serializable]
        private class CardCollection : ISerializationCallbackReceiver
        {
            [SerializeField]
            private int[] cardIds;
            [SerializeField]
            private CardData[] cardList;

            public int Count
            {
                get
                {
                    // A collection wrapping null reports 0 cards.
                    if (dictCards == null)
                    {
                        return 0;
                    }
                    return dictCards.Count;
                }
            }

            private Dictionary<int, CardData> dictCards = new Dictionary<int, CardData>();

            public CardCollection()
            {
                dictCards = new Dictionary<int, CardData>();
            }
            public CardCollection(Dictionary<int, CardData> cards)
            {
                dictCards = cards;
            }

            public CardData GetById(int id)
            {
                CardData card = null;
                if (dictCards != null && dictCards.TryGetValue(id, out card))
                {
                    return card;
                }
                return null;
            }
            
            void ISerializationCallbackReceiver.OnAfterDeserialize()
            {
                // With no saved ids the dictionary is left as it was; otherwise ids and cards are
                // paired by index, so both arrays must match in length and hold no repeated id.
                if (cardIds == null || cardIds.Length == 0)
                {
                    return;
                }
                Debug.Log("load cardIds:" + string.Join(",", cardIds));
                dictCards = new Dictionary<int, CardData>();
                for (int i = 0, l = cardIds.Length; i < l; i++)
                {
                    dictCards.Add(cardIds[i], cardList[i]);
                }
            }

            void ISerializationCallbackReceiver.OnBeforeSerialize()
            {
                if (dictCards.Count == 0)
                {
                    return;
                }

                var idList = new List<int>();
                var cardList = new List<CardData>();
                foreach (var pair in dictCards)
                {
                    // Only unlocked cards are written, so locked cards come back from the table as
                    // fresh level-0 cards on the next load.
                    if (pair.Value.Unlocked)
                    {
                        idList.Add(pair.Key);
                        cardList.Add(pair.Value);
                    }
                }
                int count = idList.Count;
                // When no card is unlocked, the arrays keep whatever they held before instead of
                // being emptied.
                if (count > 0)
                {
                    cardIds = new int[count];
                    this.cardList = new CardData[count];
                    idList.CopyTo(cardIds, 0);
                    cardList.CopyTo(this.cardList, 0);
                }

            }
        } 
        

        #endregion

        /// <summary>
        /// Every card in the table by id, filled by InitCards; the addition calculator shares this
        /// same dictionary.
        /// </summary>
        private Dictionary<int, CardData> cards = new Dictionary<int, CardData>();

        private DRCard[] drCards;

        /// <summary>
        /// 获得卡片列表
        /// </summary>
        /// <returns>卡片列表</returns>
        public CardData[] GetCardList()
        {
            return cards.Values.ToArray();
        }

        /// <summary>
        /// 是否有卡片可以升级
        /// </summary>
        /// <returns>true 有可以升级卡片</returns>
        public bool CardCanUpgrade()
        {
            foreach (var pair in cards)
            {
                if (pair.Value.CanUpgrade)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Set once InitCards has finished; Save and GetRandomCard do nothing before then.
        /// </summary>
        private bool inited;
        /// <summary>
        /// 初始化卡片
        /// </summary>
        /// <param name="collection"></param>
        private void InitCards(CardCollection collection)
        {
            var dt = GameEntry.DataTable.GetDataTable<DRCard>();
            drCards = dt.GetAllDataRows();
            foreach (var drCard in drCards)
            {
                var id = drCard.Id;
                // Saved data wins when present, and a card missing from the save starts at level
                // 0. Saved cards whose id is no longer in the table are dropped. The dictionary is
                // never cleared, so calling Load twice makes cards.Add throw.
                CardData data = collection?.GetById(id) ?? new CardData(drCard);
                cards.Add(id, data);
            }

            inited = true;
        }

        internal void Load()
        {
            // With nothing saved, the fallback wraps null, so GetById returns null for every id
            // and each card is built fresh.
            var col = GameEntry.Setting.GetObject<CardCollection>(Constant.DataSaveKey.PlayerCardData, new CardCollection(null));
            InitCards(col);
        }

        internal void Save()
        {
            // Skipping before Load keeps an empty collection from replacing the stored cards.
            if (!inited)
            {
                return;
            }
            // Wraps the live dictionary, so the cards' current levels and counts are what gets
            // written.
            GameEntry.Setting.SetObject(Constant.DataSaveKey.PlayerCardData, new CardCollection(cards));
            GameEntry.Setting.Save();
        }

        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                Save();
            }
        }

        private void OnApplicationQuit()
        {
            Save();
        }

        /// <summary>
        /// 抽卡
        /// </summary>
        /// <returns></returns>
        public CardData[] GetRandomCard(int num=3)
        {
            if (!inited)
            {
                return null;
            }

            DRCard[] cs = RandomHelper.GetRandom(drCards, num);
            
            // Returns new level-1 cards built from randomly chosen rows; they are not added to the
            // collection, which takes AddCard. The loop reads cs[0] to cs[num-1], so the helper
            // must return at least num rows.
            CardData[] cds = new CardData[num];
            for (int i = 0; i < num; i++)
            {
                cds[i] = new CardData(cs[i], 1);
            }

            return cds;
        }

        public CardData AddCard(int cardId, int num = 1)
        {
            CardData data = null;
            if (cards.TryGetValue(cardId, out data))
            {
                // An owned count of zero means this copy is a new acquisition, so the unlock time
                // is stamped before adding.
                if (data.num == 0)
                {
                    data.Unlocktime = DateTime.Now;
                }
                data.Add(num);
            }
            // Runs even for an unknown id, which returns null without changing anything.
            m_CardAdditionCalculator?.UpdateCards(cards);
            return data;
        }

        public void UpgradeCard(int cardId)
        {
            // Bonuses are recalculated only when the card exists and its upgrade actually
            // happened.
            if (GetCard(cardId)?.Upgrade() ?? false)
            {
                m_CardAdditionCalculator?.UpdateCards(cards);
            }
        }

        public CardData GetCard(int id)
        {
            CardData data = null;
            if (cards.TryGetValue(id, out data))
            {
                return data;
            }
            return null;
        }

        
        /// <summary>
        /// 卡片数值计算
        /// </summary>
        private CardAdditionCalculator m_CardAdditionCalculator = null;

        /// <summary>
        /// 加成计算器
        /// </summary>
        /// <returns></returns>
        public CardAdditionCalculator GetAdditionCalculator()
        {
            // Created lazily around the same dictionary, so later AddCard and UpgradeCard calls
            // keep it current.
            if (m_CardAdditionCalculator == null)
            {
                m_CardAdditionCalculator = new CardAdditionCalculator(cards);
            }
            return m_CardAdditionCalculator;
        }
    }
}
