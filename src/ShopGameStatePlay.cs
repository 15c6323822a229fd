/*
 * Play state of the ShopGame state machine. It adds visitors on a timer or on FSM event 0, runs
 * the schedule checks once a second, and switches to the reload state when the game asks for it.
 */
using GameFramework.Fsm;
using TalteNor.Time;
using Restaurant.Game;
using UnityEngine;

public class ShopGameStatePlay : FsmState<ShopGame>
{
    private bool started = false;

    private LogicTimeDownCounter m_AutoSolicitVisitorTimeCounter = new LogicTimeDownCounter(Restaurant.Constant.GameConfig.VisitorComeInterval);

    private LogicTimeDownCounter m_sScheduleCheckTimer = new LogicTimeDownCounter(1);

    protected override void OnEnter(IFsm<ShopGame> fsm)
    {
        base.OnEnter(fsm);

        // 刚进入Play状态,而非从Pause状态回复
        if (!started)
        {
            started = true;
            fsm.Owner.OnStart();
            GameEntry.Event.Fire(fsm.Owner, new GameEventStart());
            SubscribeEvent((int)ShopGame.FsmEventId.SolicitVisitor, OnSolicitVisitor);
        }
        else
        {
            fsm.Owner.OnReload();
        }
    }

    private void OnSolicitVisitor(IFsm<ShopGame> fsm, object sender, object data)
    {
        Debug.Log("OnSolicitVisitor");
        AddVisitor(fsm.Owner);
    }

    private void AddVisitor(ShopGame game)
    {
        // Resetting here means a solicited visitor also restarts the 0.8 second countdown for the
        // next automatic one.
        m_AutoSolicitVisitorTimeCounter.Reset();
        game.CreateVisitor();
    }

    protected override void OnUpdate(IFsm<ShopGame> fsm, float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);

        var state = fsm.Owner.State;
        // Checked before the timers so that no visitor is added in the frame that switches to
        // reload.
        if (state == ShopGame.GameState.Reload)
        {
            ChangeState<ShopGameStateReload>(fsm);
            return;
        }

        m_AutoSolicitVisitorTimeCounter.UpdateTime(elapseSeconds);

        if (m_AutoSolicitVisitorTimeCounter.Reach)
        {
            AddVisitor(fsm.Owner);
        }

        m_sScheduleCheckTimer.UpdateTime(elapseSeconds);

        if (m_sScheduleCheckTimer.Reach)
        {
            m_sScheduleCheckTimer.Reset();
            fsm.Owner.scheduleManager.CheckAll();
        }
    }

    protected override void OnLeave(IFsm<ShopGame> fsm, bool isShutdown)
    {
        base.OnLeave(fsm, isShutdown);
    }
}
