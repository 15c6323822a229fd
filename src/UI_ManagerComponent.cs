/*
 * Caches references to the widgets of a window that shows a level, three now/next stat pairs, four
 * multiplier choices, upgrade and video buttons and a progress bar, so other code can fill them
 * without searching the hierarchy again. Every field is resolved in OnInit from a fixed path under
 * SafeArea/window relative to this form's root, replacing whatever was assigned before, so none is
 * usable until OnInit has run.
 */
using System.Numerics;
using DG.Tweening;
using Restaurant;
using UnityEngine;
using UnityEngine.UI;

public class UI_ManagerComponent : UGui
{
    public RectTransform window;
    public Image role;
    public Text Text_Level;
    public Text Text_LevelAdd;
    /// <summary>
    /// Volume, money and move each have a now and a next label, both found at a child named data.
    /// </summary>
    public Text Text_volumeNow;
    public Text Text_volumeNext;
    public Text Text_moneyNow;
    public Text Text_moneyNext;
    public Text Text_moveNow;
    public Text Text_moveNext;
    /// <summary>
    /// The four multiplier choices x1, x10, x50 and MAX each pair an Image with its child Text
    /// under the same multiple parent.
    /// </summary>
    public Image Image_x1;
    public Text Text_x1;
    public Image Image_x10;
    public Text Text_x10;
    public Image Image_x50;
    public Text Text_x50;
    public Image Image_MAX;
    public Text Text_MAX;
    public GameObject btn_upLevel;
    public Text Text_num;
    /// <summary>
    /// btn_upLevel and btn_unUpLevel are separate objects with their own num labels, so a count
    /// written to Text_num does not appear on the other button.
    /// </summary>
    public GameObject btn_unUpLevel;
    public Text Text_Unnum;
    public GameObject btn_jingliVideo;
    public GameObject btn_unjingliVideo;
    /// <summary>
    /// countdown lives inside btn_unjingliVideo, not inside btn_jingliVideo.
    /// </summary>
    public Text countdown;
    public Slider Progress;
    /// <summary>
    /// Taken from the Image sibling of the Progress slider, not from the slider.
    /// </summary>
    public DOTweenAnimation ProgressTween;

    protected override void OnInit(object userData)
    {
        base.OnInit(userData);
        // Transform.Find returns null when a path does not match, and the chained GetComponent
        // then throws, so renaming or moving any of these prefab children stops initialization at
        // that lookup.
        window = transform.Find("SafeArea/window").GetComponent<RectTransform>();
        role = transform.Find("SafeArea/window/data/role").GetComponent<Image>();
        Text_Level = transform.Find("SafeArea/window/data/manager/Level").GetComponent<Text>();
        Text_LevelAdd = transform
            .Find("SafeArea/window/data/manager/Level/addlevel").GetComponent<Text>();
        Text_volumeNow = transform
            .Find("SafeArea/window/data/volume/now/data").GetComponent<Text>();
        Text_volumeNext = transform
            .Find("SafeArea/window/data/volume/next/data").GetComponent<Text>();
        Text_moneyNow = transform.Find("SafeArea/window/data/money/now/data").GetComponent<Text>();
        Text_moneyNext = transform.Find("SafeArea/window/data/money/next/data").GetComponent<Text>();
        Text_moveNow = transform.Find("SafeArea/window/data/move/now/data").GetComponent<Text>();
        Text_moveNext = transform.Find("SafeArea/window/data/move/next/data").GetComponent<Text>();
        Image_x1 = transform.Find("SafeArea/window/data/multiple/x1").GetComponent<Image>();
        Text_x1 = transform.Find("SafeArea/window/data/multiple/x1/Text").GetComponent<Text>();
        Image_x10 = transform.Find("SafeArea/window/data/multiple/x10").GetComponent<Image>();
        Text_x10 = transform.Find("SafeArea/window/data/multiple/x10/Text").GetComponent<Text>();
        Image_x50 = transform.Find("SafeArea/window/data/multiple/x50").GetComponent<Image>();
        Text_x50 = transform.Find("SafeArea/window/data/multiple/x50/Text").GetComponent<Text>();
        Image_MAX = transform
            .Find("SafeArea/window/data/multiple/MAX").GetComponent<Image>();
        Text_MAX = transform.Find("SafeArea/window/data/multiple/MAX/Text").GetComponent<Text>();
        btn_upLevel = transform.Find("SafeArea/window/data/btn_upLevel").gameObject;
        Text_num = transform.Find("SafeArea/window/data/btn_upLevel/num").GetComponent<Text>();
        btn_unUpLevel = transform.Find("SafeArea/window/data/btn_unUpLevel").gameObject;
        Text_Unnum = transform.Find("SafeArea/window/data/btn_unUpLevel/num").GetComponent<Text>();
        btn_jingliVideo = transform.Find("SafeArea/window/data/btn_jingliVideo").gameObject;
        btn_unjingliVideo = transform.Find("SafeArea/window/data/btn_unjingliVideo").gameObject;
        countdown = transform
            .Find("SafeArea/window/data/btn_unjingliVideo/Text").GetComponent<Text>();
        Progress = transform
            .Find("SafeArea/window/data/Progressbar/Progress").GetComponent<Slider>();
        ProgressTween = transform
            .Find("SafeArea/window/data/Progressbar/Image").GetComponent<DOTweenAnimation>();
    }
}
