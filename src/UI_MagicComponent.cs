/*
 * Resolves the fixed child paths of the shopkeeper screen once in OnInit: island level-up controls
 * under LevelUpdaoyu, the keeper list and empty panel under LevelUpdianzhang, plus the map and a
 * ribbon effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_MagicComponent : UGui
{
    public Text Text_shouyi;
    public GameObject LevelUp;
    public Text Text_updouzi;
    public GameObject UnLevelUp;
    public Slider Percent;
    public Text Text_Percent;
    public Text Text_douzi;
    public GameObject ScrollView;
    public RectTransform Content;
    public GameObject items;
    public GameObject None;
    public GameObject Map;
    public Eff_caidai Eff_caidai;

    protected override void OnInit(object userData)
    {
        base.OnInit(userData);

        Text_shouyi = transform.Find("SafeArea/LevelUpdaoyu/window/Data/shouyi/Text").GetComponent<Text>();
        LevelUp = transform.Find("SafeArea/LevelUpdaoyu/window/LevelUp").gameObject;
        Text_updouzi = transform.Find("SafeArea/LevelUpdaoyu/window/LevelUp/Text").GetComponent<Text>();
        UnLevelUp = transform.Find("SafeArea/LevelUpdaoyu/window/UnLevelUp").gameObject;
        // Same node as UnLevelUp, so the progress slider is hidden whenever the island can level
        // up.
        Percent = transform.Find("SafeArea/LevelUpdaoyu/window/UnLevelUp").GetComponent<Slider>();
        Text_Percent = transform.Find("SafeArea/LevelUpdaoyu/window/UnLevelUp/Text").GetComponent<Text>();
        Text_douzi = transform.Find("SafeArea/LevelUpdianzhang/bg/douzi/dounum").GetComponent<Text>();
        ScrollView = transform.Find("SafeArea/LevelUpdianzhang/ScrollView").gameObject;
        Content = transform.Find("SafeArea/LevelUpdianzhang/ScrollView/Viewport/Content").GetComponent<RectTransform>();
        // Passed with Content to SetScrollViewData when UI_Magic builds the keeper list.
        items = transform.Find("SafeArea/LevelUpdianzhang/items").gameObject;
        None=transform.Find("SafeArea/LevelUpdianzhang/None").gameObject;
        Map = transform.Find("SafeArea/Map").gameObject;
        Eff_caidai = transform.Find("SafeArea/Eff_caidai").GetComponent<Eff_caidai>();
    }
}
