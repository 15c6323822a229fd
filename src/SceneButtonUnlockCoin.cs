/*
 * Coin unlock button that re-checks affordability every second and, when enabled, asks ShopGame to
 * confirm a coin unlock.
 */
using Restaurant;
using Restaurant.Game;
using UnityEngine;

public class SceneButtonUnlockCoin : SceneButtonUnlock
{
    protected override void OnDataUpdate()
    {
        UpdateState();
    }

    protected override void Start()
    {
        base.Start();
        InvokeRepeating(nameof(UpdateState), 1f, 1f);
    }

    public override void OnClick(ShopGame game)
    {
        if (!UnlockEnabled)
        {
            return;
        }

        game.ConfirmCoinUnlockShop(FieldData);
        base.OnClick(game);
    }

    void UpdateState()
    {
        if (!FieldData) return;
        Coin c = FieldData.UnlockCoinCost;

        // Enabled only for costs of 30 or less that the player can pay. For example, a cost of 20
        // with 25 coins enables it, while a cost of 40 never does.
        if (c.Value <= Constant.GameConfig.UnlockShopCoinLimit && FieldData.game.Coin >= c)
            UnlockEnabled = true;
        else
            UnlockEnabled = false;
    }
}
