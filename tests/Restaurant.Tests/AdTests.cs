/*
 * Checks reward ads end to end: a rewarded video reports completion to its callback once the
 * engine has stepped, and JingliVideo on UI_Manager switches the ship to turbo with close to five
 * minutes left.
 */
using Restaurant;
using UnityEngine;
using Xunit;

/// <summary>Job 23: reward ads, from PlayRewardVideo to the caller's reward.</summary>
public class AdTests
{
    [Fact]
    public void ARewardVideoAnswersThroughTheScenesReceiverAfterTheVideo()
    {
        GameBoot.NewGame();
        // The value stays null until the callback fires, so the run loop can tell no answer from a
        // false one.
        bool? finished = null;

        GameEntry.Advertisement.PlayRewardVideo(complete => finished = complete);
        GameBoot.RunUntil(() => finished != null);
        Assert.True(finished);
    }

    [Fact]
    public void TheTurboAdGivesTheShipFiveMinutesOfTurbo()
    {
        var game = GameBoot.NewGame();
        UI_Main.inst.OpenChaojijingjiren();
        Engine.Step();
        Assert.False(game.Manager.turbo);

        UI_Manager.inst.JingliVideo();
        Engine.Run(4f);

        Assert.True(game.Manager.turbo);
        Assert.InRange(game.Manager.Data.turboLeftTime.TotalMinutes, 4.9, 5.0);
    }
}
