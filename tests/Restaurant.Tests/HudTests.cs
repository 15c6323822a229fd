/*
 * Checks the main form's bottom bar and header. Each tab opens its form, and opening the next tab
 * closes the previous one. OpenDaoyu returns to the main view, and a tab is refused while the
 * store's money window is open. The money, coin and speed texts and the red dots follow changes
 * made to the game.
 */
using System;
using Restaurant;
using Restaurant.Game;
using UnityEngine;
using UnityGameFramework.Runtime;
using Xunit;

/// <summary>Job 25: UI_Main's bottom tabs, figures and red dots.</summary>
public class HudTests
{
    [Fact]
    public void TheBottomTabsOpenAndCloseTheirForms()
    {
        GameBoot.NewGame();
        var main = UI_Main.inst;
        (Action open, Func<UIFormLogic> form)[] tabs =
        {
            (main.OpenTask, () => UI_Task.inst), (main.OpenCard, () => UI_Card.inst),
            (main.OpenShop, () => UI_Shop.inst), (main.OpenMagic, () => UI_Magic.inst)
        };
        // Holds the previous tab's form, which compares equal to null once the next tab has closed
        // it.
        UIFormLogic previous = null;
        foreach (var (open, form) in tabs)
        {
            open();
            Engine.Run(0.3f);
            Assert.True(form() != null && form().Visible);
            Assert.True(previous == null);
            previous = form();
        }

        main.OpenDaoyu();
        Engine.Run(0.3f);
        Assert.True(previous == null);
        Assert.Equal(UIType.UI_Main, main.CurrentTab);

        // A tab tapped while the store's message window is open is refused and leaves the tabs working.
        main.OpenShop();
        Engine.Run(0.3f);
        UI_Shop.inst.BuyMoney(101);
        main.OpenTask();
        Engine.Run(0.3f);
        Assert.Equal(UIType.UI_Shop, main.CurrentTab);
        UI_Shop.inst.CloseMoney();
        main.OpenTask();
        Engine.Run(0.3f);
        Assert.Equal(UIType.UI_Task, main.CurrentTab);
    }

    [Fact]
    public void FiguresAndRedDotsFollowTheGame()
    {
        var game = GameBoot.NewGame();
        var main = UI_Main.inst;
        Engine.Run(1.1f);
        Assert.True(main.shop_msg.activeSelf);
        Assert.False(main.task_msg.activeSelf || main.magic_msg.activeSelf || main.slow.activeSelf);

        game.AddMoney(new Money(5000));
        game.Coin.Add(new Coin(12));
        game.GetShopByIndex(0).Upgrade(10);
        GameEntry.Shop.FetchFreeCoin();
        game.islandData.Reputation = 50;
        // Two seconds let the header refresh before its texts are compared with the game's own
        // formatting.
        Engine.Run(2f);

        Assert.Equal(game.Money.ToFormatString(), main.Text_money.text);
        Assert.Equal("12", main.Text_jintiao.text);
        Assert.Equal(game.ProfitSpeed.ToFormatString() + "/s", main.Text_speed.text);
        Assert.False(main.shop_msg.activeSelf);
        Assert.True(main.task_msg.activeSelf && main.magic_msg.activeSelf && main.slow.activeSelf);
    }
}
