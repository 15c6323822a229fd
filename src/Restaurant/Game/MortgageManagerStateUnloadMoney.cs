/*
 * Unloads collected money after the manager returns. On entry it resets the manager's shop index.
 * It waits until the time spent in this state reaches the data's CollectTime, then deposits and
 * goes idle. Any exit, shutdown included, snaps the manager back to MortgageManager.InitPosition.
 */
using GameFramework.Fsm;

namespace Restaurant.Game
{
    public class MortgageManagerStateUnloadMoney : FsmState<MortgageManager>
    {
        protected override void OnEnter(IFsm<MortgageManager> fsm)
        {
            base.OnEnter(fsm);

            fsm.Owner.ResetShopIndex();
        }

        protected override void OnUpdate(IFsm<MortgageManager> fsm, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);

            // CurrentStateTime counts from entry, so with a CollectTime of 2 the deposit happens
            // on the first update at or after two seconds.
            if (fsm.CurrentStateTime >= fsm.Owner.Data.CollectTime)
            {
                fsm.Owner.Deposit();
                ChangeState<MortgageManagerStateIdle>(fsm);
            }
        }

        protected override void OnLeave(IFsm<MortgageManager> fsm, bool isShutdown)
        {
            fsm.Owner.CachedTransform.localPosition = MortgageManager.InitPosition;
            base.OnLeave(fsm, isShutdown);
        }
    }
}
