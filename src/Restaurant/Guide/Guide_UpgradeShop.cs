/*
 * Tutorial step for upgrading the first shop. Once the game is idle and money reaches that shop's
 * upgrade price, it pans the camera to the shop and allows only that shop to be tapped. After the
 * info window has finished opening, it points at the window's upgrade button until an
 * UpgradeCounterEventArgs arrives. funcSwitch.ShopUpgradeFlag is held false for the duration and
 * set back to true at the end.
 */
using System.Collections;
using System.Collections.Generic;
using Restaurant.Game;
using UnityEngine;
using DG.Tweening;
using static Restaurant.Game.ShopGame;

namespace Restaurant.Guide
{
    public class Guide_UpgradeShop : GuideBase
    {
        private bool m_Upgraded;

        void Start()
        {
            game.eventListener += GameOnEventListener;
            StartCoroutine(StartGuide());
        }

        private void GameOnEventListener(object sender, ShopGameEventArgs e)
        {
            if (e is UpgradeCounterEventArgs upgradeCounter)
            {
                m_Upgraded = true;
            }
        }

        private IEnumerator StartGuide()
        {
            Shop shop;
            // Polled every 0.1 seconds. All three conditions must hold in the same pass, so the
            // wait continues if money drops below the price.
            do
            {
                shop = game.GetShopByIndex(0);
                yield return new WaitForSeconds(0.1f);
            } while (!CheckIsIdle() || shop == null || game.Money < shop.upgradePrice);

            var dialog = uiGuide.GetDialog();
            dialog.SetText("我们来升级一下店铺，获得更高收益吧!").Show(UIGuideDialog.Position.Top);
            game.IgnoreAvailableButtonCheck = false;
            uiGuide.GetMask().Block = true;
            game.touchCamera.Moveable = false;
            yield return game.touchCamera.PanTo(new Vector2(67.63689f, -59.36189F)).WaitForCompletion();
            game.funcSwitch.ShopUpgradeFlag = false;
            arrow3D.PointTo(shop.gameObject, Vector3.up * 8);
            game.AvailableButtons.Add(shop.GetComponent<SceneButton>());

            // Waits for the info window singleton, then for it to be visible and no longer
            // tweening, so the button below is looked up on a settled window.
            while (!UI_Info.inst)
            {
                yield return null;
            }

            dialog.Hide();
            var uiInfo = UI_Info.inst;

            while (uiInfo.IsTweening || !uiInfo.Visible)
            {
                yield return null;
            }

            game.AvailableButtons.Clear();
            // The button is found by hierarchy path, so moving or renaming it in the window would
            // break both the pointer and the mask hole.
            var btnUpgradeTrans = uiInfo.CachedTransform.Find("SafeArea/window/shopdata/btn_upLevel");

            UIGuidePointer pointer = uiGuide.GetUIPointer();
            pointer.PointTo(btnUpgradeTrans as RectTransform, new Vector2(0, 30)).SetDirection(Vector2.down);
            uiGuide.GetMask().SetHoleImage(btnUpgradeTrans as RectTransform);

            while (!m_Upgraded)
            {
                yield return null;
            }

            pointer.Hide();
            game.funcSwitch.ShopUpgradeFlag = true;
            game.IgnoreAvailableButtonCheck = true;
            game.touchCamera.Moveable = true;
            uiGuide.GetMask().Block = false;
            Finished = true;
        }

        private void OnDestroy()
        {
            game.eventListener -= GameOnEventListener;
        }
    }
}
