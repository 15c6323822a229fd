/*
 * Shows a Money amount as text through a delegate, either at once or by rolling there. SetValue
 * kills any running tween, copies the value and outputs it; ToValue kills any running tween and
 * tweens the held value to the target over 0.5 s, outputting the formatted string on every step.
 * Nothing shows until SetShowDelegate supplies a delegate.
 */
using DG.Tweening;
using Restaurant;
using UnityEngine;

namespace TalteNor.Components
{
    /// <summary>
    /// 滚动的数字
    /// </summary>
    public class RollingMoney : MonoBehaviour
    {
        public delegate void DelegateShowValue(string str);

        DelegateShowValue m_DelegateShowValue;

        private readonly Money m_Money = new Money();
        Tweener m_Tweener;



        public void SetShowDelegate(DelegateShowValue delegateShowValue)
        {
            m_DelegateShowValue = delegateShowValue;
        }

        public void SetValue(Money money)
        {
            m_Tweener?.Kill();
            m_Money.Value = money.Value;
            OutputValue();
        }

        private void OutputValue()
        {
            m_DelegateShowValue?.Invoke(m_Money.ToFormatString());
        }

        public void ToValue(Money money)
        {
            // Killing first stops an older tween from still writing the held value while the new
            // one runs.
            m_Tweener?.Kill();
            m_Tweener = DOTween.To(() => m_Money.Value, (v) => { m_Money.Value = v; }, money.Value, 0.5f);
            m_Tweener.OnUpdate(OutputValue);
        }
    }
}
