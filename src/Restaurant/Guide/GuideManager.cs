/*
 * Drives the tutorial as a chain of numbered steps whose progress survives restarts through the
 * settings store. Start opens the guide UI form and spawns the 3D arrow entity, and the two
 * success event handlers capture them as they load. Update waits for both, then adds the GuideBase
 * component for the saved step. When that component reports Finished, Update tears it down,
 * advances the saved step and adds the next one; once no step type remains, the manager destroys
 * its own GameObject. Only one step component exists at a time, and every step shares the same UI
 * and arrow instances.
 */
using GameFramework;
using GameFramework.Event;
using Restaurant.Game;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace Restaurant.Guide
{
    public class GuideManager : MonoBehaviour
    {
        /// <summary>
        /// Saved immediately on every write, so a restart resumes at the unfinished step; it
        /// defaults to 1 on first run. A step only advances after its component finishes, so
        /// quitting mid-step replays that step.
        /// </summary>
        public static int CurrentStep
        {
            get => GameEntry.Setting.GetInt(Constant.DataSaveKey.GuideStep, 1);
            set
            {
                GameEntry.Setting.SetInt(Constant.DataSaveKey.GuideStep, value);
                GameEntry.Setting.Save();
            }
        }

        private GuideBase m_CurrentGuide;
        private bool m_AllGuideFinished = false;

        /// <summary>
        /// Maps each step number to the GuideBase subtype added for it. ToStep returns false for
        /// any step not listed, which is how the chain ends after step 7.
        /// </summary>
        private Dictionary<int, Type> stepGuider;

        private const int MaxStep = 7;

        public bool Guiding => m_CurrentGuide && !m_CurrentGuide.Finished;

        private UI_Guide m_UiGuide;
        
        public GuideManager()
        {
            stepGuider = new Dictionary<int, Type>
            {
                {1, typeof(Guide_SolicitVisitor) },
                {2, typeof(Guide_UrgentOrder) },
                {3, typeof(Guide_CollectFreeCoin) },
                {4, typeof(Guide_UpgradeShop) },
                {5, typeof(Guide_OpenShop) },
                {6, typeof(Guide_UpgradeManager) },
                {7, typeof(Guide_CommodityResearch) },
            };
        }

        private bool inited = false;

        private int m_Arrow3DEntityId;

        private Arrow3D m_Arrow3D;

        /// <summary>
        /// The arrow is hidden as soon as it loads; each step points it and shows it itself.
        /// </summary>
        private void ShowEntitySuccessEventHandler(object sender, GameEventArgs e)
        {
            if (!(e is ShowEntitySuccessEventArgs ne))
            {
                return;
            }

            if (ne.Entity.Id != m_Arrow3DEntityId)
            {
                return;
            }

            this.m_Arrow3D = (Arrow3D)ne.Entity.Logic;
            this.m_Arrow3D.Hide();
        }

        private void CreateArrow3D()
        {
            m_Arrow3DEntityId = EntityExtension.ShowEntity<Arrow3D>(GameEntry.Entity,
                @"Assets/GameMain/prefab/scene/guide_arrow.prefab", "DefaultGroup");
        }

        private void OnUIOpened(object sender, GameEventArgs evt)
        {
            if ((evt as OpenUIFormSuccessEventArgs).UIForm.Logic is UI_Guide ui)
            {
                m_UiGuide = ui;
            }
        }


        /// <summary>
        /// When CurrentStep is already past MaxStep (for example 8 after step 7 completed), the
        /// manager deactivates itself and never subscribes to events or loads anything.
        /// </summary>
        private void Start()
        {
            m_AllGuideFinished = CurrentStep > MaxStep;

            if (!m_AllGuideFinished)
            {
                GameEntry.Event.Subscribe(OpenUIFormSuccessEventArgs.EventId, OnUIOpened);
                GameEntry.Event.Subscribe(ShowEntitySuccessEventArgs.EventId, ShowEntitySuccessEventHandler);
                InitGuideUI();
                CreateArrow3D();
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }

        private void Update()
        {
            if (m_AllGuideFinished)
            {
                this.gameObject.SetActive(false);
                return;
            }

            // The first step is held back until the event handlers have captured both the guide UI
            // form and the arrow entity, because every step reads them from its fields.
            if (!m_CurrentGuide)
            {
                if (!m_UiGuide || !m_Arrow3D)
                    return;

                StartGuide();
                return;
            }

            // OnStepFinished must run before ToNextStep. It reports completion under the old step
            // number and destroys the finished component before the next one is added to the same
            // GameObject.
            if (m_CurrentGuide.Finished)
            {
                OnStepFinished();

                if (!ToNextStep())
                {
                    OnGuideAllFinished();
                }
            }
        }

        private void OnGuideAllFinished()
        {
            Debug.LogError("OnGuideAllFinished");
            m_AllGuideFinished = true;
            Destroy(this.gameObject);
        }

        private void StartGuide()
        {
            ToStep(CurrentStep);
        }


        /// <summary>
        /// Destroying the step component triggers its OnDestroy, which detaches its game event
        /// listener. The arrow, pointer and mask block are reset here so the next step begins with
        /// them hidden and input unblocked.
        /// </summary>
        private void OnStepFinished()
        {
            m_Arrow3D.Hide();
            m_UiGuide.GetUIPointer().Hide();
            m_UiGuide.GetMask().Block = false;
            Destroy(m_CurrentGuide);
            m_CurrentGuide = null;

            // Reports the step to the Umeng analytics service as a finished level named in the
            // form guide-3.
            Umeng.GA.FinishLevel(GameFramework.Utility.Text.Format("guide-{0}", CurrentStep));
        }

        private bool ToNextStep()
        {
            Debug.LogError("ToNextStep");

            // The step is incremented and saved before the lookup. After step 7 the stored value
            // becomes 8, which ToStep rejects and which Start treats as all finished on the next
            // launch.
            CurrentStep++;
            return ToStep(CurrentStep);
        }

        private bool ToStep(int step)
        {
            Type guiderType = null;
            if (!stepGuider.TryGetValue(step, out guiderType))
            {
                return false;
            }

            // Each step gets the current ShopGame, the shared guide UI and the shared arrow. They
            // are assigned right after AddComponent, before the new component's Start runs.
            var sc = ShopGame.CurrentGame;
            var guider = gameObject.AddComponent(guiderType) as GuideBase;
            guider.uiGuide = m_UiGuide;
            guider.game = sc;
            guider.arrow3D = m_Arrow3D;

            m_CurrentGuide = guider;
            Umeng.GA.StartLevel(GameFramework.Utility.Text.Format("guide-{0}", step));

            return true;
        }

        private void InitGuideUI()
        {
            GameEntry.UI.OpenUIForm("Assets/GameMain/UI/UI_Guide/UI_Guide.prefab", "GuideGroup");
        }

        /// <summary>
        /// Unsubscribes both handlers and ignores any exception thrown while doing so.
        /// </summary>
        private void OnDestroy()
        {
            try
            {
                GameEntry.Event.Unsubscribe(OpenUIFormSuccessEventArgs.EventId, OnUIOpened);
                GameEntry.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, ShowEntitySuccessEventHandler);
            }
            catch (Exception)
            {

            }
        }
    }
}
