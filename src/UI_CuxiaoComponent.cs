/*
 * Finds the promotion time text and its two sliders by fixed paths under SafeArea/cuxiao for
 * UI_Cuxiao to drive.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_CuxiaoComponent : UGui
{
    #region 组件注释
    public Text CuxiaoTime;
    public Slider TimeProgress2;
    public Slider TimeProgress;
    #endregion
    protected override void OnInit(object userData)
    {
        base.OnInit(userData);

        CuxiaoTime = transform.Find("SafeArea/cuxiao/Time").GetComponent<Text>();
        // TimeProgress2 is the back bar, offset by one add-step.
        TimeProgress2 = transform.Find("SafeArea/cuxiao/Progressbar/TimeProgress2").GetComponent<Slider>();
        TimeProgress = transform.Find("SafeArea/cuxiao/Progressbar/TimeProgress").GetComponent<Slider>();
    }
}
