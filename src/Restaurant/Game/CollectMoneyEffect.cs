/*
 * Shows collected money two ways: a heap of money objects whose visible count follows a 0-1
 * progress, and a particle burst aimed at a point. Setting Progress only raises a flag; Update
 * redraws the heap once on the next frame, and Start draws it the first time. Play tunes the
 * particle system from the collect duration, starts it and hides the effect object two seconds
 * later.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Restaurant.Game
{
    public class CollectMoneyEffect : MonoBehaviour
    {
        [SerializeField]
        // 粒子特效
        private ParticleSystem moneyParticleSystem;

        // 特效显示对象
        [SerializeField]
        public GameObject MoneyEffect;

        private int m_MoneyCount;

        [SerializeField]
        private GameObject[] moneys;

        // 进度（0-1）
        private float progress;

        public float Progress
        {
            get
            {
                return progress;
            }
            set
            {
                progress = value;
                m_MoneyChanged = true;
            }
        }

        bool m_MoneyChanged;

        private void Awake()
        {
            m_MoneyCount = moneys.Length;
        }

        private void Start()
        {
            UpdateMoneyHeap(progress);
        }

        private void Update()
        {
            if (m_MoneyChanged)
            {
                m_MoneyChanged = false;
                UpdateMoneyHeap(progress);
            }
        }

        // 更新金钱对象堆的方法
        private void UpdateMoneyHeap(float precent)
        {
            // Example: 10 objects and progress 0.35 give Lerp 3.5, ceiled to 4 shown; any progress
            // above 0 shows at least one, and Lerp clamps so values outside 0-1 show none or all.
            var countShow = Mathf.CeilToInt(Mathf.Lerp(0, m_MoneyCount, precent));
            for(int i = 0;i < m_MoneyCount;++i)
            {
                moneys[i].SetActive(i < countShow);
            }

        }

        // 播放的方法
        public void Play(Vector3 pos,float collectDuration)
        {
            MoneyEffect.transform.LookAt(pos);
            MoneyEffect.SetActive (true);

            //因为粒子播放时间为0.7s
            var t = collectDuration/3;
            var particleMain = moneyParticleSystem.main;
            var d = Mathf.Lerp(Constant.GameConfig.CollectMoneyEffectMinDuration,Constant.GameConfig.CollectMoneyEffectMaxDuration,t);
            particleMain.duration = d-0.7f;//持续总时间

            var v = Mathf.Lerp(8,16,1-t);
            particleMain.startSpeed = v;//速度总时间
            var distance = 5;
            // Lifetime is set so each particle covers 5 units at its start speed.
            particleMain.startLifetime = distance/v;

            var particleEmission = moneyParticleSystem.emission;
            particleEmission.rateOverTime = Mathf.CeilToInt(Mathf.Lerp(25,50,1-t));

            moneyParticleSystem.Play();
            StartCoroutine(StopEffectDelay(2f));
        }

        private IEnumerator StopEffectDelay(float duration)
        {
            yield return new WaitForSeconds (duration);
            MoneyEffect.SetActive (false);
        }

    }
}
