using System.Collections.Generic;
using System.Linq;
using Restaurant.Game;
using Restaurant.Guide;
using UnityEngine;
using Xunit;

/// <summary>Job 22: the tutorial's seven steps on a new game.</summary>
public class TutorialTests
{
    /// <summary>A new save: the envelope intro on the loading screen, then the island with the guide.</summary>
    private static ShopGame NewSave()
    {
        GameBoot.Reset();
        Scenes.Boot();
        GameBoot.RunUntil(() => Time.time > 5f && UI_Loading.inst != null && UI_Loading.inst.Available);
        UI_Loading.inst.OpenEnvelope();
        GameBoot.RunUntil(() => Time.time > 9f);
        UI_Loading.inst.OnGuideFinish();
        GameBoot.RunUntil(() => UI_Main.inst != null && ShopGame.CurrentGame.State == ShopGame.GameState.Play);
        return ShopGame.CurrentGame;
    }

    [Fact]
    public void ANewGamePlaysTheSevenStepsOnceAndALaterStartSkipsThem()
    {
        NewSave();
        var steps = new List<int> { GuideManager.CurrentStep };
        int done = 0;
        GameBoot.RunUntil(() =>
        {
            done = Program.PlayTutorial(done);
            if (steps.Last() != GuideManager.CurrentStep) steps.Add(GuideManager.CurrentStep);
            return GuideManager.CurrentStep > 7;
        }, 120f);
        Assert.Equal(Enumerable.Range(1, 8), steps);
        Engine.Quit();

        Engine.Reset();
        Assert.Equal(8, PlayerPrefs.GetInt("GuideStep"));
        GameBoot.Start();
        Engine.Run(1f);
        Assert.True(UI_Guide.inst == null);
        Assert.Null(Object.FindObjectOfType<GuideManager>());
    }

    [Fact]
    public void AStepWaitsForItsActionAndIgnoresOtherTaps()
    {
        var game = NewSave();
        var shop = game.GetShopByIndex(0);
        GameBoot.RunUntil(() => shop.FirstVisitorNotPayInQueue != null && game.AvailableButtons.Count > 0);
        int urgent = 0;
        game.eventListener += (s, e) => urgent += e is ShopGame.ShopGameEventUrgentOrder ? 1 : 0;

        Scenes.Tap(game.Map.GetSceneQueueCompoment(0));
        for (int i = 0; i < 4; i++) Scenes.Tap(game.Entrance.transform);
        Engine.Run(20f);
        Assert.Equal(0, urgent);
        Assert.Equal(1, GuideManager.CurrentStep);

        Scenes.Tap(game.Entrance.transform);
        GameBoot.RunUntil(() => GuideManager.CurrentStep == 2, 5f);
    }
}
