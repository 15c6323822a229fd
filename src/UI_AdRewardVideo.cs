/*
 * Shows a skip countdown on a reward video form and closes the form after ten seconds of framework
 * time. However the form closes, by timeout or through Close, OnClose reports the video as
 * finished to the advertisement component.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

/// <summary>
/// 奖励视频.
/// </summary>
public class UI_AdRewardVideo : UGui
{
    private const float ShowTime = 10f;
    private float m_PassedTime;
    [SerializeField] private Text timeText = null;

    protected override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        m_PassedTime = 0f;
        UpdateText(ShowTime);
    }

    protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        m_PassedTime += elapseSeconds;
        base.OnUpdate(elapseSeconds, realElapseSeconds);
        float leftTime = ShowTime - m_PassedTime;
        if (leftTime <= 0)
        {
            Close();
            return;
        }

        UpdateText(leftTime);
    }

    public void Close()
    {
        GameEntry.UI.CloseUIForm(UIForm);
    }
    
    private void UpdateText(float leftTime)
    {
        // Rounds up so the label never shows 0 while time remains: 9.2 seconds left shows 10s.
        timeText.text = string.Format("跳过({0}s)", Mathf.CeilToInt(leftTime));
    }

    protected override void OnClose(object userData)
    {
        base.OnClose(userData);
        GameEntry.Advertisement.OnRewardVideoFinished("");
    }
}
