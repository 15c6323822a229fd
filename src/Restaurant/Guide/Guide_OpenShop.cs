/*
 * Guides the first shop expansion once the player can afford it. Every half second the coroutine
 * looks for the next shop field and waits until the game is idle and the money covers that field's
 * unlock cost. It skips the guide when a field past index 1 is already the next one. The camera
 * then pans to the field, and a 3D arrow marks its unlock button, which is the only one allowed to
 * respond. An unlock event supplies the shop data, and the coroutine waits until that shop exists
 * before praising the player and restoring input.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Restaurant.Game;
using static Restaurant.Game.ShopGame;

namespace Restaurant.Guide
{
    public class Guide_OpenShop : GuideBase
    {
        /// <summary>
        /// Stays null until the unlock event arrives; the coroutine polls it.
        /// </summary>
        private ShopData shopData;

        private void Start()
        {
            game.eventListener += GameOnEventListener;
            StartCoroutine(StartGuide());
        }

        private void GameOnEventListener(object sender, ShopGameEventArgs e)
        {
            if (e is UnlockCounterEventArgs args)
            {
                shopData = args.shopData;
            }
        }

        private IEnumerator StartGuide()
        {
            ShopField field;

            // The wait holds while the field is missing or too costly, for example an unlock cost
            // of 500 with 420 money; at exactly 500 money it goes on, because the test is a strict
            // greater-than.
            do
            {
                field = game.GetShopField();
                if (field && field.PositionIndex > 1)
                {
                    // 已开始更多分店则跳过
                    Finished = true;
                    yield break;
                }

                yield return new WaitForSeconds(0.5f);
            } while (!CheckIsIdle() || !field || field.Data.UnlockCost > game.Money);

            game.IgnoreAvailableButtonCheck = false;

            uiGuide.GetMask().Block = true;
            var dialog = uiGuide.GetDialog();
            dialog.SetText("你有足够多的钱可以开一间新店铺了！")
                  .Show(UIGuideDialog.Position.Top, 0f);
            game.touchCamera.Moveable = false;
            yield return game.touchCamera.PanTo(new Vector2(49.41932f, -55.42113f)).WaitForCompletion();
            var btn = field.CachedTransform.Find("UnlockButton/money").gameObject;
            arrow3D.PointTo(btn, new Vector3(1.5f, 0.3f, 1f)).Show();
            game.AvailableButtons.Add(btn.GetComponent<SceneButton>());

            // Progress depends on the unlock event, not on the button press itself.
            while (!shopData)
            {
                yield return new WaitForSeconds(0.5f);
            }

            dialog.Hide();
            arrow3D.Hide();

            // The unlock event can arrive before a shop exists at that index, so this waits for
            // one.
            while (!game.GetShopByIndex(shopData.Index))
            {
                yield return new WaitForSeconds(0.5f);
            }

            yield return new WaitForSeconds(1f);
            dialog.SetText("很出色!").Show();
            yield return new WaitForSeconds(2f);
            dialog.Hide();

            // Clears the button list and restores the camera and mask that were set at the start.
            game.AvailableButtons.Clear();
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
