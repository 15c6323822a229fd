/*
 * Caches the rookie gift form's widgets by fixed paths during OnInit: the offer labels, the ios
 * and android panels, the marker list and the reward popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_RookieGiftComponent : UGui
{
    public Text save;
    public Text Text_RookieMoney;
    public Text Text_RookieJintiao;
    public GameObject ios;
    public Text Text_rookie;
    public GameObject android;
    public GameObject Content;
    public GameObject window;
    public GameObject RookieWindow;
    /// <summary>
    /// The lowercase Text_rookiejintiao and Text_rookiemoney belong to the reward popup and are
    /// distinct from the capitalized Text_RookieJintiao and Text_RookieMoney on the offer itself.
    /// </summary>
    public Text Text_rookiejintiao;
    public Text Text_rookiemoney;

    protected override void OnInit(object userData)
    {
        base.OnInit(userData);
        save = transform.Find("SafeArea/BG/save/num").GetComponent<Text>();
        Text_RookieMoney =
            transform.Find("SafeArea/data/money").GetComponent<Text>();
        Text_RookieJintiao =
            transform.Find("SafeArea/data/jintiao").GetComponent<Text>();
        ios = transform.Find("SafeArea/ios").gameObject;
        Text_rookie =
            transform.Find("SafeArea/ios/btn_Buy/Text").GetComponent<Text>();
        android = transform.Find("SafeArea/android").gameObject;
        // UI_RookieGift treats every child of this Content object as one video-progress marker, so
        // each child must carry an Image.
        Content =
            transform.Find("SafeArea/android/ScrollView/Viewport/Content")
                .gameObject;
        window = transform.Find("SafeArea/window").gameObject;
        RookieWindow =
            transform.Find("SafeArea/window/RookieWindow").gameObject;
        Text_rookiejintiao = transform
            .Find("SafeArea/window/RookieWindow/jintiao/Text").GetComponent<Text>();
        Text_rookiemoney = transform
            .Find("SafeArea/window/RookieWindow/money/Text").GetComponent<Text>();
    }
}
