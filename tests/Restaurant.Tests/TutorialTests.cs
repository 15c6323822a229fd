/*
 * Plays the new-game tutorial through a table of cue and action pairs and checks that the guide
 * advances through steps 1 to 8, then that a later start shows no guide. Each cue reads the live
 * guide: Offered asks whether a scene button is among the game's available ones, and Hole asks
 * whether a UI target lies under the mask's hole while the mask blocks. The runner performs only
 * the next pending action, and only once its cue holds, so the table's order is the order in which
 * the guide must ask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Restaurant;
using Restaurant.Game;
using Restaurant.Guide;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 22: the tutorial's seven steps on a new game.</summary>
public class TutorialTests
{
    private static ShopGame Game => ShopGame.CurrentGame;

    private static Shop FirstShop => Game.GetShopByIndex(0);

    /// <summary>The tutorial as a player plays it, in order: the cue the guide shows, and what the player does.</summary>
    private static readonly (Func<bool> cue, Action act)[] Tutorial =
    {
        (() => Offered(Game.Entrance.transform), () => Tap(Game.Entrance.transform, 5)),
        (() => Offered(Game.Map.GetSceneQueueCompoment(0)) && FirstShop.FirstVisitorNotPayInQueue != null,
            () => Tap(Game.Map.GetSceneQueueCompoment(0), 5)),
        (() => Hole(UI_Main.inst.Bottom.transform.Find("btn_shop")), () => UI_Main.inst.OpenShop()),
        (() => Hole(UI_Shop.inst?.btn_getFree), () => Click(UI_Shop.inst.btn_getFree.transform)),
        (() => Hole(UI_Shop.inst?.messageDouble.transform.Find("double/get")),
            () => Click(UI_Shop.inst.messageDouble.transform.Find("double/get"))),
        (() => GuideManager.CurrentStep == 4 && !GameEntry.Advertisement.Playing,
            () => UI_Shop.inst.FreeXianjin(UI_Shop.inst.freemoney_android.transform)),
        (() => !GameEntry.Advertisement.Playing && UI_Main.inst.CheckBtn, () => UI_Main.inst.OpenDaoyu()),
        (() => Offered(FirstShop), () => Scenes.Tap(FirstShop)),
        (() => Hole(UI_Info.inst?.btn_upLevel), () => UI_Info.inst.DoUpgradeShop()),
        (() => GuideManager.CurrentStep == 5, () =>
        {
            // At step 5 the camera must already be movable, and only then is the info form closed.
            Assert.True(Game.touchCamera.Moveable);
            UI_Info.inst.Close();
        }),
        (() => Offered(Game.GetShopField()?.CachedTransform.Find("UnlockButton/money")),
            () => Scenes.Tap(Game.GetShopField().CachedTransform.Find("UnlockButton/money"))),
        (() => Hole(UI_Main.inst.chaojijingjiren), () => UI_Main.inst.OpenChaojijingjiren()),
        (() => Hole(UI_Manager.inst?.btn_upLevel), () => UI_Manager.inst.DoUpgrade()),
        (() => Hole(UI_Manager.inst?.btn_jingliVideo), () => UI_Manager.inst.JingliVideo()),
        (() => Game.Manager.turbo, () => UI_Manager.inst.Close()),
        (() => Offered(FirstShop), () => Scenes.Tap(FirstShop)),
        (() => Hole(UI_Info.inst?.btn_study), () => UI_Info.inst.DoUpgradeCommodity()),
        (() => FirstShop.CommodityData.Upgrading && !UI_Guide.inst.GetMask().Block,
            () => Click(UI_Info.inst.transform.Find("SafeArea/window/fooddata/studyingFood/btn_video"))),
        (() => GuideManager.CurrentStep > 7 && !GameEntry.Advertisement.Playing, () => UI_Info.inst.Close()),
    };

    /// <summary>A scene object that the guide lets the player tap.</summary>
    private static bool Offered(Component target) =>
        target != null && !Game.IgnoreAvailableButtonCheck && Game.AvailableButtons.Contains(target.GetComponent<SceneButton>());

    /// <summary>A button under the hole of the guide's mask.</summary>
    private static bool Hole(Component target) =>
        target != null && UI_Guide.inst.GetMask().Block && UI_Guide.inst.GetMask().HoleImages.Contains(target.transform);

    /// <summary>
    /// A GameObject target is checked through its transform; null counts as not under the hole.
    /// </summary>
    private static bool Hole(GameObject target) => target != null && Hole(target.transform);

    private static void Tap(Component target, int times)
    {
        for (int i = 0; i < times; i++) Scenes.Tap(target);
    }

    private static void Click(Component button) => button.GetComponent<Button>().onClick.Invoke();

    [Fact]
    public void ANewGamePlaysTheSevenStepsOnceAndALaterStartSkipsThem()
    {
        GameBoot.NewSave();
        // The list starts with the step at boot and gains an entry only when the step changes, so
        // it ends as the ordered steps seen.
        var steps = new List<int> { GuideManager.CurrentStep };
        int done = 0;
        GameBoot.RunUntil(() =>
        {
            // Each action is done once the guide shows its cue.
            if (done < Tutorial.Length && Tutorial[done].cue()) Tutorial[done++].act();
            if (steps.Last() != GuideManager.CurrentStep) steps.Add(GuideManager.CurrentStep);
            // The run stops once the step passes 7, with 120 seconds as its limit.
            return GuideManager.CurrentStep > 7;
        }, 120f);
        // Steps 1 through 8 must each appear once, in order; a skipped or repeated step fails the
        // match.
        Assert.Equal(Enumerable.Range(1, 8), steps);
        Engine.Quit();

        Engine.Reset();
        // Read from PlayerPrefs after Reset, which shows the step was written before quitting.
        Assert.Equal(8, PlayerPrefs.GetInt("GuideStep"));
        GameBoot.Start();
        Engine.Run(1f);
        Assert.True(UI_Guide.inst == null);
        Assert.Null(UnityEngine.Object.FindObjectOfType<GuideManager>());
    }

    [Fact]
    public void AStepWaitsForItsActionAndIgnoresOtherTaps()
    {
        var game = GameBoot.NewSave();
        var shop = game.GetShopByIndex(0);
        // Waits until the queue holds a visitor who has not paid and some scene button is offered,
        // so the first step's cue is live.
        GameBoot.RunUntil(() => shop.FirstVisitorNotPayInQueue != null && game.AvailableButtons.Count > 0);
        int urgent = 0;
        // Counts urgent-order events, so the wrong taps can be shown to raise none.
        game.eventListener += (s, e) => urgent += e is ShopGame.ShopGameEventUrgentOrder ? 1 : 0;

        // A queue tap out of order and four entrance taps, one short of the step's five, leave the
        // guide at step 1 with no urgent order even after 20 seconds.
        Scenes.Tap(game.Map.GetSceneQueueCompoment(0));
        for (int i = 0; i < 4; i++) Scenes.Tap(game.Entrance.transform);
        Engine.Run(20f);
        Assert.Equal(0, urgent);
        Assert.Equal(1, GuideManager.CurrentStep);

        // The fifth entrance tap moves the guide to step 2 within five seconds.
        Scenes.Tap(game.Entrance.transform);
        GameBoot.RunUntil(() => GuideManager.CurrentStep == 2, 5f);
    }
}
