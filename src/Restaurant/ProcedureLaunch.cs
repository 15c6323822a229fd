/*
 * First procedure. It starts resource initialization and moves to ProcedurePreload once resources
 * are ready, polling a flag that the load callback sets. In editor resource mode the flag is set
 * up front, so loading is skipped and the switch happens on the first update.
 */
using GameFramework.Fsm;
using GameFramework.Procedure;

namespace Restaurant
{
    public class ProcedureLaunch : ProcedureBase
    {
        /// <summary>
        /// Static, so it outlives this procedure instance; once set, re-entering does not
        /// initialize resources again.
        /// </summary>
        private static bool resourceLoaded;

        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            // 判断是否启用编辑器资源，跳过资源更新
            if (UnityEngine.Application.isEditor && GameEntry.Base.EditorResourceMode)
            {
                resourceLoaded = true;
            }

            base.OnEnter(procedureOwner);

            if (resourceLoaded)
            {
                return;
            }

            GameEntry.Resource.InitResources(OnResourceLoaded);
        }

        private void OnResourceLoaded()
        {
            resourceLoaded = true;
        }

        protected override void OnUpdate(IFsm<IProcedureManager> procedureOwner, float elapseSeconds,
            float realElapseSeconds)
        {
            base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);

            // Checked every frame; the switch happens on the update after the callback, not inside
            // it.
            if (resourceLoaded)
            {
                ChangeState<ProcedurePreload>(procedureOwner);
            }
        }

        protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
        {
            base.OnLeave(procedureOwner, isShutdown);
        }
    }
}
