/*
 * Looks up and caches the UI elements of an information window so other code can fill them without
 * searching the hierarchy. OnInit calls the base initialisation first, then resolves each child by
 * a fixed path relative to this transform, replacing any value already set on these public fields.
 * The window has a shop panel (level, name, current and next values, x1/x10/x50/MAX multiplier
 * choices, and an enabled or disabled upgrade button with a cost label), a food panel with three
 * alternative groups (study, studying, maxed), a progress bar and a ribbon effect. If a path does
 * not exist, Transform.Find returns null and the next GetComponent or gameObject access throws.
 * Renaming or moving a child in the prefab therefore needs the matching string changed here.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI_InfoComponent : UGui
{
    /// <summary>
    /// Root rect of the window; every other lookup except the ribbon resolves beneath this path.
    /// </summary>
    public RectTransform window;
    public GameObject Change;

    public Text Text_Level;
    /// <summary>
    /// Taken from the same Level node as Text_Level, so playing this tween animates the object that
    /// shows the level text.
    /// </summary>
    public DG.Tweening.DOTweenAnimation Tween_Level;
    public Text Text_LevelAdd;
    public Text Text_Name;

    public Text Text_nowdata;
    /// <summary>
    /// Sits on the same node as Text_nowdata, so the current-value label and its tween move
    /// together.
    /// </summary>
    public DG.Tweening.DOTweenAnimation Tween_data;
    public Text Text_nextdata;

    /// <summary>
    /// Each multiplier choice pairs an Image on its own node with the Text on that node's "Text"
    /// child; x1, x10, x50 and MAX all follow this layout.
    /// </summary>
    public Image Image_x1;
    public Text Text_x1;
    public Image Image_x10;
    public Text Text_x10;
    public Image Image_x50;
    public Text Text_x50;
    public Image Image_MAX;
    public Text Text_MAX;
    /// <summary>
    /// btn_upLevel and btn_unUpLevel are separate objects, each with its own "num" label, so a
    /// caller shows one and hides the other rather than toggling a single button.
    /// </summary>
    public GameObject btn_upLevel;
    public Text Text_num;
    public GameObject btn_unUpLevel;
    public Text Text_Unnum;


    public Image Image_icon;
    public GameObject star;
    public Text Text_money;
    public Text Text_speed;
    public Text Text_percent;

    /// <summary>
    /// studyFood, studyingFood and studyMax are sibling groups under fooddata; the jintiao buttons
    /// inside studyingFood repeat the same enabled/disabled pairing as the upgrade buttons.
    /// </summary>
    public GameObject studyFood;
    public Text Text_nextprice;
    public GameObject btn_study;
    public Text Text_studynum;
    public GameObject btn_unstudy;
    public Text Text_studyunnum;
    public GameObject studyingFood;
    public Text Text_studyTime;
    public GameObject btn_jintiao;
    public Text Text_jintiaonum;
    public GameObject btn_unjintiao;
    public Text Text_unjintiaonum;
    public GameObject studyMax;
    public Slider Progress;
    public DG.Tweening.DOTweenAnimation ProgressTween;

    public GameObject caidai;
    public Eff_caidai Eff_caidai;

    protected override void OnInit(object userData)
    {
        base.OnInit(userData);

        window=transform.Find("SafeArea/window").GetComponent<RectTransform>();
        Change = transform.Find("SafeArea/window/Change").gameObject;
        Text_Level = transform.Find("SafeArea/window/shopdata/Level").GetComponent<Text>();
        Tween_Level= transform.Find("SafeArea/window/shopdata/Level").GetComponent<DG.Tweening.DOTweenAnimation>();
        Text_LevelAdd = transform.Find("SafeArea/window/shopdata/Level/Text").GetComponent<Text>();
        Text_Name = transform.Find("SafeArea/window/shopdata/Name").GetComponent<Text>();

        Text_nowdata = transform.Find("SafeArea/window/shopdata/nowdata/Text").GetComponent<Text>();
        Tween_data = transform.Find("SafeArea/window/shopdata/nowdata/Text").GetComponent<DG.Tweening.DOTweenAnimation>();
        Text_nextdata = transform.Find("SafeArea/window/shopdata/nextdata/Text").GetComponent<Text>();

        Image_x1 = transform.Find("SafeArea/window/shopdata/multiple/x1").GetComponent<Image>();
        Text_x1 = transform.Find("SafeArea/window/shopdata/multiple/x1/Text").GetComponent<Text>();
        Image_x10 = transform.Find("SafeArea/window/shopdata/multiple/x10").GetComponent<Image>();
        Text_x10 = transform.Find("SafeArea/window/shopdata/multiple/x10/Text").GetComponent<Text>(); ;
        Image_x50 = transform.Find("SafeArea/window/shopdata/multiple/x50").GetComponent<Image>();
        Text_x50 = transform.Find("SafeArea/window/shopdata/multiple/x50/Text").GetComponent<Text>();
        Image_MAX = transform.Find("SafeArea/window/shopdata/multiple/MAX").GetComponent<Image>();
        Text_MAX = transform.Find("SafeArea/window/shopdata/multiple/MAX/Text").GetComponent<Text>();

        btn_upLevel = transform.Find("SafeArea/window/shopdata/btn_upLevel").gameObject;
        Text_num = transform.Find("SafeArea/window/shopdata/btn_upLevel/num").GetComponent<Text>();
        btn_unUpLevel = transform.Find("SafeArea/window/shopdata/btn_unUpLevel").gameObject;
        Text_Unnum = transform.Find("SafeArea/window/shopdata/btn_unUpLevel/num").GetComponent<Text>();

        Image_icon= transform.Find("SafeArea/window/fooddata/icon/Image").GetComponent<Image>();
        star=transform.Find("SafeArea/window/fooddata/star").gameObject;
        Text_money= transform.Find("SafeArea/window/fooddata/data1/money/Text").GetComponent<Text>();
        Text_speed= transform.Find("SafeArea/window/fooddata/data1/speed/Text").GetComponent<Text>();
        // Unlike money and speed, the percent Text sits directly on the "percent" node, not on a
        // "Text" child.
        Text_percent= transform.Find("SafeArea/window/fooddata/data1/percent").GetComponent<Text>();

        studyFood=transform.Find("SafeArea/window/fooddata/studyFood").gameObject;
        Text_nextprice= transform.Find("SafeArea/window/fooddata/studyFood/price/Text").GetComponent<Text>();
        btn_study=transform.Find("SafeArea/window/fooddata/studyFood/btn_study").gameObject;
        Text_studynum= transform.Find("SafeArea/window/fooddata/studyFood/btn_study/num").GetComponent<Text>();
        btn_unstudy= transform.Find("SafeArea/window/fooddata/studyFood/btn_unstudy").gameObject;
        Text_studyunnum= transform.Find("SafeArea/window/fooddata/studyFood/btn_unstudy/num").GetComponent<Text>();

        studyingFood=transform.Find("SafeArea/window/fooddata/studyingFood").gameObject;
        Text_studyTime= transform.Find("SafeArea/window/fooddata/studyingFood/speed/Text").GetComponent<Text>();
        btn_jintiao=transform.Find("SafeArea/window/fooddata/studyingFood/btn_jintiao").gameObject;
        Text_jintiaonum = transform.Find("SafeArea/window/fooddata/studyingFood/btn_jintiao/num").GetComponent<Text>();
        btn_unjintiao=transform.Find("SafeArea/window/fooddata/studyingFood/btn_unjintiao").gameObject;
        Text_unjintiaonum = transform.Find("SafeArea/window/fooddata/studyingFood/btn_unjintiao/num").GetComponent<Text>();

        studyMax= transform.Find("SafeArea/window/fooddata/studyMax").gameObject;

        Progress = transform.Find("SafeArea/window/Progressbar/Progress").GetComponent<Slider>();
        // The tween comes from the Progressbar/Image sibling, not from the Slider node looked up
        // just above.
        ProgressTween = transform.Find("SafeArea/window/Progressbar/Image").GetComponent< DG.Tweening.DOTweenAnimation>();

        // The ribbon lives directly under SafeArea, outside window, so moving or scaling window
        // does not move it.
        caidai= transform.Find("SafeArea/caidai").gameObject;
        Eff_caidai=transform.Find("SafeArea/caidai/Eff_caidai").GetComponent<Eff_caidai>();
    }
}
