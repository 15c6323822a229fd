/*
 * Base view that binds the magic info panel's widgets by path. OnInit runs the UGui base
 * initialisation first, then looks up each child under SafeArea and stores its component in a
 * public field for UI_MagicInfo to fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_MagicInfoComponent : UGui
{
    public Text Text_infoName;
    public Text Text_infoShouyi;
    public Image Icon_info;
    public Text Text_food;
    public Text Text_zuiaishoyi;
    public Text Text_next;
    public Text Text_now;
    public GameObject btn_LevelUp;
    public Text Text_LevelUpNum;
    public GameObject btn_UnLevelUp;
    public Text Text_UnLevelUpNum;
    public RawImage RawImage;
    public Eff_caidai Eff_caidai;
    public RawImage lihua;

    protected override void OnInit(object userData)
    {
        base.OnInit(userData);
        // Every path must exist under this transform. Find returns null for a missing path, and
        // GetComponent on it then throws, stopping the bindings that follow.
        Text_infoName = this.transform.Find("SafeArea/Info/BG/name").GetComponent<Text>();
        Text_infoShouyi = this.transform.Find("SafeArea/Info/BG/shouyi/num").GetComponent<Text>();
        Icon_info = this.transform.Find("SafeArea/Info/zuiai/icon/Image").GetComponent<Image>();
        Text_food = this.transform.Find("SafeArea/Info/zuiai/food").GetComponent<Text>();
        Text_zuiaishoyi = this.transform.Find("SafeArea/Info/zuiai/zuiaishoyi").GetComponent<Text>();
        Text_next = this.transform.Find("SafeArea/Info/data/next/num").GetComponent<Text>();
        Text_now = this.transform.Find("SafeArea/Info/data/now/num").GetComponent<Text>();
        btn_LevelUp = this.transform.Find("SafeArea/Info/btn_LevelUp").gameObject;
        Text_LevelUpNum = this.transform.Find("SafeArea/Info/btn_LevelUp/num").GetComponent<Text>();
        btn_UnLevelUp = this.transform.Find("SafeArea/Info/btn_UnLevelUp").gameObject;
        Text_UnLevelUpNum = this.transform.Find("SafeArea/Info/btn_UnLevelUp/num").GetComponent<Text>();
        RawImage = this.transform.Find("SafeArea/Info/RawImage").GetComponent<RawImage>();
        Eff_caidai = this.transform.Find("SafeArea/Info/Eff_caidai").GetComponent<Eff_caidai>();
        lihua = this.transform.Find("SafeArea/lihua").GetComponent<RawImage>();
    }

}
