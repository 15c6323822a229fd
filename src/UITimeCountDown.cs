/*
 * Shows an IntervalCounter's time left in a Text once per second and fires a callback when it
 * reaches zero. Start fetches the counter only once through timeCounterGetter, so the getter must
 * be set before Start.
 */
using UnityEngine;
using Restaurant;
using UnityEngine.UI;

public class UITimeCountDown:MonoBehaviour
{
    public UITimeCountDown.IntervalCounterGetter timeCounterGetter;
    public UITimeCountDown.CallBack countDownCallBack;
    
    private Restaurant.IntervalCounter m_IntervalCounter;
    private bool m_Reached;

    public Text text;

    private void Start()
    {
        UpdateIntervalCounter();
        
        InvokeRepeating(nameof(UpdateTimeDisplay), 0, 1);
    }

    private void UpdateIntervalCounter()
    {
        if (timeCounterGetter == null) return;
        m_IntervalCounter = timeCounterGetter();
    }


    private void UpdateTimeDisplay()
    {
        if (m_IntervalCounter == null) return;
        
        if(text != null)
        {
            text.text = m_IntervalCounter.LeftTime.TimeFormat();
            
            bool reached = m_IntervalCounter.LeftTime.Ticks <= 0;
            // Fires only on the change into reached: a tick at 00:01 followed by one at 00:00
            // calls it once, and later zero ticks do not. With no Text, nothing is checked.
            if(reached && !m_Reached)
            {
                countDownCallBack?.Invoke();
            }
            m_Reached = reached;
        }
    }

    public delegate Restaurant.IntervalCounter IntervalCounterGetter();

    public delegate void CallBack();
}
