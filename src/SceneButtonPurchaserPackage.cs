/*
 * Tapping this scene object opens the gift panel through UI_Main.inst, and does nothing when no
 * instance exists.
 */
using UnityEngine;

public class SceneButtonPurchaserPackage : SceneButton
{
    public override void OnClick(Restaurant.Game.ShopGame game)
    {
        base.OnClick(game);
        Debug.LogError("Click: SceneButtonPurchaserPackage");
        UI_Main.inst?.OpenGift();
    }
}
