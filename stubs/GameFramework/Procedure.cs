// Replaces the GameFramework / UnityGameFramework (UGF) framework's procedures: ProcedureBase, IProcedureManager
// and the Procedure component that runs them as one state machine. Written from the callers in src/, not from the
// framework's source.
using System;
using System.Collections;
using GameFramework.Fsm;
using GameFramework.Procedure;
using UnityEngine;

namespace GameFramework.Procedure
{
    public interface IProcedureManager
    {
    }

    public abstract class ProcedureBase : FsmState<IProcedureManager>
    {
    }
}

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// The launch scene sets the procedure type names (full or short); the entrance procedure starts at the
    /// end of the first frame.
    /// </summary>
    public sealed class ProcedureComponent : GameFrameworkComponent, IProcedureManager
    {
        public string[] AvailableProcedureTypeNames;
        public string EntranceProcedureTypeName;

        /// <summary>Waits for the end of the first frame, so that every component's Start has run.</summary>
        private IEnumerator Start()
        {
            yield return new WaitForEndOfFrame();
            ProcedureBase[] procedures = new ProcedureBase[AvailableProcedureTypeNames.Length];
            for (int i = 0; i < procedures.Length; i++)
            {
                procedures[i] = (ProcedureBase)Activator.CreateInstance(GameEntry.FindType(AvailableProcedureTypeNames[i]));
            }

            GameEntry.GetComponent<FsmComponent>().CreateFsm<IProcedureManager>(this, procedures)
                .Start(GameEntry.FindType(EntranceProcedureTypeName));
        }
    }
}
