/*
 * Turns the player's cards into gameplay bonuses through several bonus interfaces. Commodity
 * bonuses are summed per commodity and cached when the card set is updated. All other bonuses read
 * the effect of a fixed card id from the stored dictionary when asked. UpdateCards must run again
 * after cards change for commodity bonuses to refresh.
 */
using System.Collections.Generic;
using Restaurant;
using Restaurant.Game;

namespace Restaurant
{
    public class CardAdditionCalculator : ICommodityPriceAddition, IIslandProfitAddition, IMortgageManagerAddition,IShopUpgradeDiscount, GameMain.Scripts.GameData.IIslandUpgradeBeanAddition
    {
        /// <summary>
        /// Cached sum of unlocked card effects per commodity id; rebuilt only by UpdateCards.
        /// </summary>
        Dictionary<int, float> commodityAdditions = new Dictionary<int, float>();
        private Dictionary<int, CardData> m_Cards = new Dictionary<int, CardData>();

        public CardAdditionCalculator(Dictionary<int, CardData> cards)
        {
            UpdateCards(cards);
        }

        public void UpdateCards(Dictionary<int, CardData> cards)
        {
            // Keeps the caller's dictionary itself, so per-id lookups see later level changes
            // without another update.
            m_Cards = cards;
            commodityAdditions.Clear();
            foreach (var card in cards.Values)
            {
                // Locked cards and cards with no commodity (id 0 or below) add nothing; two
                // unlocked cards on commodity 5 with effects 0.1 and 0.2 give 0.3.
                if (card.Unlocked && card.EffectCommodityId > 0)
                {
                    if (commodityAdditions.TryGetValue(card.EffectCommodityId, out var v))
                    {
                        commodityAdditions[card.EffectCommodityId] = v + card.effect;
                    }
                    else
                    {
                        commodityAdditions.Add(card.EffectCommodityId, card.effect);
                    }
                    
                }
            }
        }

        /// <summary>
        /// 获得商品加成
        /// </summary>
        /// <returns></returns>
        public float GetAddition(CommodityData commodityData)
        {
            // A commodity with no unlocked card gets 0.
            if (commodityAdditions.TryGetValue(commodityData.CommodityId, out float val))
            {
                return val;
            }
            return 0;
        }

        /// <summary>
        /// 得到商店收益加成
        /// </summary>
        /// <returns></returns>
        public float GetProfitAddition(int islandId)
        {
            // The same card applies on every island; islandId is not consulted.
            return GetCardAddition(201);
        }

        private float GetCardAddition(int cardId)
        {
            CardData data = null;
            // A missing or locked card contributes 0; otherwise its current level-based effect is
            // used.
            if (m_Cards.TryGetValue(cardId, out data) && data.Unlocked)
            {
                return data.effect;
            }
            return 0;
        }

        /// <summary>
        /// 抵押加成
        /// </summary>
        /// <returns></returns>
        public float GetCapacityAddition()
        {
            return GetCardAddition(103);
        }

        /// <summary>
        /// 经理人速度加成
        /// </summary>
        /// <returns></returns>
        public float GetMoveSpeedAddition()
        {
            // Returns a flat 0.25 whenever card 103 is unlocked with a positive effect, whatever
            // its level.
            if (GetCardAddition(103) > 0)
            {
                return 0.25f;
            }
            return 0;
        }

        public float GetShopUpgradeDiscount()
        {
            var val = GetCardAddition(203);
            // Returns 1 minus the effect: with card 203 at level 1 (effect 0.35) the factor is
            // 0.65, and with the card locked it is 1.
            return 1 - val;
        }

        /// <summary>
        /// 扩大建设加成
        /// </summary>
        /// <returns></returns>
        public float GetIslandUpgradeBeanAddition(int islandId)
        {
            // Island is ignored; the same card effect applies everywhere.
            return GetCardAddition(202);
        }
    }
}
