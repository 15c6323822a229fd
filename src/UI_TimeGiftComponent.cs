/*
 * Looks up the gift form's texts, windows and platform groups by hierarchy path when the form is
 * initialised, so the derived UI_TimeGift can use them from its own OnInit onward.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TimeGiftComponent : UGui
{
    public Text save;
    public Text Text_Countdown;
    public Text Text_TimeBox;
    public Text Text_TimeMoney;
    public Text Text_TimeJintiao;
    public GameObject window;
    public GameObject TimeWindow;
    public Text Text_timebox;
    public Text Text_timejintiao;
    public Text Text_timemoney;
    public GameObject ios;
    public Text Text_time;
    public GameObject android;
    public GameObject ScrollView1;
    public GameObject Content1;
    public GameObject ScrollView2;
    public GameObject Content2;
    public GameObject ScrollView3;
    public GameObject Content3;

    /// <summary>
    /// Every path is relative to this form's root. If the prefab renames or moves a node, Find
    /// returns null and the GetComponent or gameObject access on it throws, which stops
    /// initialisation.
    /// </summary>
    protected override void OnInit(object userData)
    {
        base.OnInit(userData);
        save = transform.Find("SafeArea/BG/save/num").GetComponent<Text>();
        Text_Countdown = transform.Find("SafeArea/Countdown/Text").GetComponent<Text>();
        Text_TimeBox = transform.Find("SafeArea/data/box").GetComponent<Text>();
        Text_TimeMoney = transform.Find("SafeArea/data/money").GetComponent<Text>();
        Text_TimeJintiao = transform.Find("SafeArea/data/jintiao").GetComponent<Text>();
        // window is the reward popup. Its TimeWindow child holds the lower-case Text_time fields,
        // which show the same amounts as the upper-case Text_Time fields on the main panel.
        window = transform.Find("SafeArea/window").gameObject;
        TimeWindow = transform.Find("SafeArea/window/TimeWindow").gameObject;
        Text_timebox = transform.Find("SafeArea/window/TimeWindow/box/Text").GetComponent<Text>();
        Text_timejintiao = transform.Find("SafeArea/window/TimeWindow/jintiao/Text").GetComponent<Text>();
        Text_timemoney = transform.Find("SafeArea/window/TimeWindow/money/Text").GetComponent<Text>();
        ios = transform.Find("SafeArea/ios").gameObject;
        Text_time = transform.Find("SafeArea/ios/btn_Buy/Text").GetComponent<Text>();
        android = transform.Find("SafeArea/android").gameObject;
        // Each ScrollView has a Content whose children are the ad progress markers that
        // FreshenFree recolours.
        ScrollView1 = transform.Find("SafeArea/android/ScrollView1").gameObject;
        Content1 = transform.Find("SafeArea/android/ScrollView1/Viewport/Content").gameObject;
        ScrollView2 = transform.Find("SafeArea/android/ScrollView2").gameObject;
        Content2 = transform.Find("SafeArea/android/ScrollView2/Viewport/Content").gameObject;
        ScrollView3 = transform.Find("SafeArea/android/ScrollView3").gameObject;
        Content3 = transform.Find("SafeArea/android/ScrollView3/Viewport/Content").gameObject;
    }
}
