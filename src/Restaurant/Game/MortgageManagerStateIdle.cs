/*
 * Waits until the mortgage manager has work. When IsFull is set it sends the manager back first;
 * otherwise it moves to the shop-visiting state as soon as FindNextShop(false) returns a shop. If
 * neither holds, it stays idle.
 */
using GameFramework.Fsm;

namespace Restaurant.Game
{
    public class MortgageManagerStateIdle : FsmState<MortgageManager>
    {
        protected override void OnUpdate(IFsm<MortgageManager> fsm, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);

            if (fsm.Owner.IsFull)
            {
                ChangeState<MortgageManagerStateGoBack>(fsm);
                return;
            }

            Shop nextShop = fsm.Owner.FindNextShop(false);
            if (nextShop)
            {
                ChangeState<MortgageManagerStateGoShop>(fsm);
            }
        }
    }
}
