/*
 * Contract for the main screen: it shows money, shop details and offline profit, and it asks the
 * player to confirm a shop unlock through a callback.
 */
using UnityEngine;
using System;

namespace Restaurant.Game
{
    public interface IGameMainUI
    {
        void UpdateMoney(Money money);
        void ShowShopDetail(Shop shop, ShopData data);
        void ShowOfflineProfit(TimeSpan time, Money profit);

        /// <summary>
        /// 确认解锁商店
        /// </summary>
        void ConfirmUnlockShop(ShopGame game, ShopFieldData data, Action<bool> result);
    }
}
