/*
 * Sends the mortgage manager to the next shop and hands over to money collection when it gets
 * there. The first update after entry asks the manager for a target shop. With no target, it
 * retreats through MortgageManagerStateGoBack. Otherwise it starts a path tween through the
 * waypoint row for that shop's index, with a fixed duration per shop. Later updates only poll the
 * tween and switch to MortgageManagerStateCollectMoney when it completes. OnLeave clears the
 * moving flag and kills the tween, so each entry picks a fresh target.
 */
using DG.Tweening;
using GameFramework.Fsm;
using UnityEngine;

namespace Restaurant.Game
{
    public class MortgageManagerStateGoShop : FsmState<MortgageManager>
    {
        /// <summary>
        /// Row i is the path to the shop whose shopIndex is i. There are eight rows of one or two
        /// points each.
        /// </summary>
        private static readonly Vector3[][] GoShopWayPoints =
        {
            new[] {new Vector3(32.5267f, 5.2f, -33.9f)}, // right_corner
            new[] {new Vector3(21.84526f, 5.2f, -33.9f), new Vector3(21.84526f, 5.2f, -26.37401f)}, // first_shop
            new[] {new Vector3(21.84526f, 5.2f, -14.36964f), new Vector3(17.21535f, 5.2f, -14.36964f)}, // second_shop
            new[] {new Vector3(5.373894f, 5.2f, -14.36964f), new Vector3(5.43705f, 5.2f, -8.410983f)}, // third_shop 
            new[] {new Vector3(5.459759f, 5.2f, 5.790979f), new Vector3(-2.118286f, 5.2f, 5.657699f)}, // forth_shop
            new[] {new Vector3(-12.4997f, 5.2f, 5.580435f), new Vector3(-12.63979f, 5.2f, 10.71379f)}, // fifth_shop
            new[] {new Vector3(-12.71181f, 5.2f, 24.3458f), new Vector3(-18.9784f, 5.2f, 24.18043f)}, // sixth_shop
            new[] {new Vector3(-30.14638f, 5.2f, 24.11168f), new Vector3(-30.52219f, 5.2f, 30.9949f)}, // seventh_shop
        };

        private Shop TargetShop;
        /// <summary>
        /// Splits OnUpdate into two phases: choosing a target (false) and waiting for the tween
        /// (true).
        /// </summary>
        private bool Moving;
        private Tweener tweener;

        protected override void OnUpdate(IFsm<MortgageManager> fsm, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);

            if (Moving)
            {
                if (tweener.IsComplete())
                {
                    ChangeState<MortgageManagerStateCollectMoney>(fsm);
                }

                return;
            }

            // FindNextShop is called with true here, while the idle state calls it with false.
            TargetShop = fsm.Owner.FindNextShop(true);
            if (!TargetShop)
            {
                ChangeState<MortgageManagerStateGoBack>(fsm);
                return;
            }

            MortgageManager manager = fsm.Owner;
            // MoveByPath is given MoveDurationPerShop as a duration, so every leg takes the same
            // time whatever its length.
            tweener = manager.MoveByPath(GetPath(TargetShop.shopIndex), manager.MoveDurationPerShop);
            Moving = true;
        }

        private Vector3[] GetPath(int index)
        {
            return GoShopWayPoints[index];
        }

        protected override void OnLeave(IFsm<MortgageManager> fsm, bool isShutdown)
        {
            base.OnLeave(fsm, isShutdown);

            // Reset here so the next entry chooses a new target instead of polling an old tween.
            Moving = false;

            if (tweener != null)
            {
                tweener.Kill();
                tweener = null;
            }
        }
    }
}
