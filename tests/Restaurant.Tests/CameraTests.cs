/*
 * Drives the island camera through taps. Tapping a shop puts the camera in focus mode over it, and
 * while focused a tap on the entrance calls no visitor. Closing the info form returns the camera
 * to idle at its start position. A guide started at step 2 moves the camera to a fixed spot and
 * locks it before the queue button becomes available.
 */
using Restaurant.Game;
using UnityEngine;
using Xunit;

/// <summary>Job 26: the island camera.</summary>
public class CameraTests
{
    [Fact]
    public void TappingAShopFocusesTheCameraAndClosingItsInfoRestoresIt()
    {
        var game = GameBoot.NewGame();
        var camera = game.touchCamera;
        var home = camera.transform.position;
        var shop = game.GetShopByIndex(0);

        Scenes.Tap(shop);
        GameBoot.RunUntil(() => UI_Info.inst != null && UI_Info.inst.Available && !UI_Info.inst.IsTweening);
        Assert.Equal(TouchCamera.TouchCameraControlState.FocusShop, camera.ControlState);
        Assert.Equal(shop.CachedTransform.position.x, camera.transform.position.x, 3);
        Assert.NotEqual(home, camera.transform.position);
        // Counting solicit events shows that the entrance tap does nothing while a shop is
        // focused.
        int solicited = 0;
        game.eventListener += (s, e) => solicited += e is ShopGame.SolicitVisitorEventArgs ? 1 : 0;
        Scenes.Tap(game.Entrance.transform);
        Engine.Step();
        Assert.Equal(0, solicited);

        UI_Info.inst.Close();
        GameBoot.RunUntil(() => UI_Info.inst == null);
        Assert.Equal(TouchCamera.TouchCameraControlState.Idle, camera.ControlState);
        Assert.Equal(home, camera.transform.position);
    }

    [Fact]
    public void AGuidePansTheCameraBeforeItPointsAtItsButton()
    {
        GameBoot.Reset();
        var game = GameBoot.Start(guideStep: 2);
        var queue = game.Map.GetSceneQueueCompoment(0);

        GameBoot.RunUntil(() => game.AvailableButtons.Contains(queue));

        var position = game.touchCamera.transform.position;
        Assert.Equal(72.59f, position.x, 3);
        Assert.Equal(-66.11f, position.z, 3);
        Assert.False(game.touchCamera.Moveable);
    }
}
