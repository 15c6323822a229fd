/*
 * Stands in for DOTween's inspector animation component (DG.Tweening.DOTweenAnimation). It animates
 * nothing visible; once started it runs for delay + duration of game time and then invokes
 * onComplete, so the callbacks a prefab wires to it run.
 */
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public float delay;
        public float duration = 1;
        public bool hasOnPlay;
        public UnityEvent onComplete = new UnityEvent();

        private Tween m_Tween;

        // fromHere only changes where a visible animation starts from.
        public void DORestart(bool fromHere = false)
        {
            m_Tween?.Kill();
            m_Tween = new Tweener(this, duration, () => r => { }).SetDelay(delay).OnComplete(onComplete.Invoke);
        }

        public void DOPause()
        {
            if (m_Tween != null)
            {
                m_Tween.playing = false;
            }
        }
    }
}
