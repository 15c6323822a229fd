// Replaces the GameFramework / UnityGameFramework (UGF) framework's UI: the UIForm component, UIFormLogic, the UI
// group helper base and the UI component that opens forms into groups with depth (a fresh instance per open, no
// pooling). Written from the callers in src/, not from the framework's source.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameFramework.Event;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public sealed class UIForm : MonoBehaviour
    {
        internal UIGroup UIGroup;

        public string UIFormAssetName { get; internal set; }

        public UIFormLogic Logic { get; internal set; }
    }

    public abstract class UIFormLogic : MonoBehaviour
    {
        public UIForm UIForm { get; internal set; }

        public bool Available { get; private set; }

        public bool Visible { get; private set; }

        public Transform CachedTransform { get; private set; }

        protected internal virtual void OnInit(object userData)
        {
            CachedTransform = transform;
        }

        protected internal virtual void OnOpen(object userData)
        {
            Available = true;
            Visible = true;
        }

        protected internal virtual void OnClose(object userData)
        {
            Visible = false;
            Available = false;
        }

        protected internal virtual void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
        }

        protected internal virtual void OnDepthChanged(int uiGroupDepth, int depthInUIGroup)
        {
        }
    }

    public abstract class UIGroupHelperBase : MonoBehaviour
    {
        public abstract void SetDepth(int depth);
    }

    internal sealed class UIGroup
    {
        internal readonly List<UIForm> UIForms = new List<UIForm>();
        internal int Depth;
        internal UIGroupHelperBase Helper;
    }

    /// <summary>
    /// The launch scene names the group helper type and adds the groups. Forms load as assets do: an opened form
    /// is made in the component's next Update (until then it is loading), then reported by
    /// OpenUIFormSuccessEventArgs. Its logic type is named by the asset's file name (UI_Main.prefab: UI_Main).
    /// </summary>
    public sealed class UIComponent : GameFrameworkComponent
    {
        public string UIGroupHelperTypeName;

        private readonly Dictionary<string, UIGroup> m_UIGroups = new Dictionary<string, UIGroup>();
        private List<(int SerialId, string AssetName, UIGroup UIGroup, object UserData)> m_LoadingUIForms = new List<(int, string, UIGroup, object)>();
        private int m_Serial;

        public void AddUIGroup(string uiGroupName, int depth)
        {
            GameObject helperObject = new GameObject("UI Group - " + uiGroupName);
            helperObject.transform.SetParent(transform);
            UIGroupHelperBase helper = (UIGroupHelperBase)helperObject.AddComponent(GameEntry.FindType(UIGroupHelperTypeName));
            helper.SetDepth(depth);
            m_UIGroups.Add(uiGroupName, new UIGroup { Depth = depth, Helper = helper });
        }

        public int OpenUIForm(string uiFormAssetName, string uiGroupName, object userData = null)
        {
            m_LoadingUIForms.Add((++m_Serial, uiFormAssetName, m_UIGroups[uiGroupName], userData));
            return m_Serial;
        }

        public void CloseUIForm(UIForm uiForm)
        {
            if (!uiForm.UIGroup.UIForms.Remove(uiForm))
            {
                return;
            }

            uiForm.Logic.OnClose(null);
            Destroy(uiForm.gameObject);
        }

        public UIForm[] GetAllLoadedUIForms()
        {
            return m_UIGroups.Values.SelectMany(uiGroup => uiGroup.UIForms).ToArray();
        }

        public void GetAllLoadedUIForms(List<UIForm> results)
        {
            results.Clear();
            results.AddRange(GetAllLoadedUIForms());
        }

        public int[] GetAllLoadingUIFormSerialIds()
        {
            return m_LoadingUIForms.Select(loading => loading.SerialId).ToArray();
        }

        public bool IsLoadingUIForm(string uiFormAssetName)
        {
            return m_LoadingUIForms.Exists(loading => loading.AssetName == uiFormAssetName);
        }

        private void InternalOpenUIForm(string uiFormAssetName, UIGroup uiGroup, object userData)
        {
            GameObject instance = Engine.CreateAsset(uiFormAssetName);
            instance.transform.SetParent(uiGroup.Helper.transform);
            UIForm uiForm = instance.AddComponent<UIForm>();
            Type logicType = GameEntry.FindType(Path.GetFileNameWithoutExtension(uiFormAssetName));
            // On an asset instance GetComponent adds the logic when the prefab does not carry it.
            UIFormLogic logic = (UIFormLogic)instance.GetComponent(logicType);

            uiForm.UIFormAssetName = uiFormAssetName;
            uiForm.Logic = logic;
            uiForm.UIGroup = uiGroup;
            logic.UIForm = uiForm;
            uiGroup.UIForms.Add(uiForm);
            logic.OnInit(userData);
            logic.OnOpen(userData);
            logic.OnDepthChanged(uiGroup.Depth, uiGroup.UIForms.Count);
            GameEntry.GetComponent<EventComponent>().Fire(this, new OpenUIFormSuccessEventArgs(uiForm));
        }

        /// <summary>
        /// Makes the forms opened before this update, then updates every open form.
        /// </summary>
        private void Update()
        {
            var loadingUIForms = m_LoadingUIForms;
            m_LoadingUIForms = new List<(int, string, UIGroup, object)>();
            foreach (var loading in loadingUIForms)
            {
                InternalOpenUIForm(loading.AssetName, loading.UIGroup, loading.UserData);
            }

            foreach (UIForm uiForm in GetAllLoadedUIForms())
            {
                if (uiForm.Logic.Available)
                {
                    uiForm.Logic.OnUpdate(Time.deltaTime, Time.unscaledDeltaTime);
                }
            }
        }
    }

    public sealed class OpenUIFormSuccessEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(OpenUIFormSuccessEventArgs).GetHashCode();

        public OpenUIFormSuccessEventArgs(UIForm uiForm)
        {
            UIForm = uiForm;
        }

        public override int Id => EventId;

        public UIForm UIForm { get; }
    }
}
