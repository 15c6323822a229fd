/*
 * Money unlock button. It shows the field's unlock cost as text, re-checks every second whether
 * the player's money covers it, and unlocks the shop with money when tapped.
 */
using TalteNor.Components;
using Restaurant;
using Restaurant.Game;
using Restaurant.UI;
using UnityEngine;

public class SceneButtonUnlockMoney : SceneButtonUnlock
{
    [SerializeField] private TMPro.TextMeshPro unlockCostText;

    void SetUnlockValue(ICurrency c)
    {
        this.unlockCostText.text = c.ToFormatString();
    }

    protected override void Start()
    {
        base.Start();
        // A zero delay runs the first check at once rather than after one second.
        InvokeRepeating(nameof(UpdateState), 0f, 1f);
    }

    /// <summary>
    /// Called from SetFieldData. The cost text is refreshed only here and not by the timed check.
    /// </summary>
    protected override void OnDataUpdate()
    {
        SetUnlockValue(FieldData.UnlockCost);
        UpdateState();
    }

    public override void OnClick(ShopGame game)
    {
        base.OnClick(game);
        if (!UnlockEnabled)
        {
            return;
        }

        game.UnlockShop(FieldData.Index, CurrencyType.Money);
    }

    void UpdateState()
    {
        if (!FieldData) return;
        if (FieldData.game.Money >= FieldData.UnlockCost)
            UnlockEnabled = true;
        else
            UnlockEnabled = false;
    }
}
