/*
 * Base class for the shop window: OnInit finds its child objects by fixed hierarchy paths and
 * stores them in public fields, which UI_Shop reads for its entries, buttons and message panels.
 * The prefab must contain every path, because Transform.Find returns null for a missing one and
 * the GetComponent or gameObject access that follows then throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ShopComponent : UGui
{
    /// <summary>
    /// Free-claim area: the countdown text plus the two buttons UI_Shop swaps by timer state.
    /// </summary>
    public Text countdown;
    public GameObject btn_getFree;
    public GameObject btn_nogetFree;

    /// <summary>
    /// Scroll list whose children UI_Shop finds by name, such as the enum names, freemoney, money1
    /// and money2.
    /// </summary>
    public RectTransform Content;
    //现金
    public Text Text_freemoney;
    /// <summary>
    /// Platform buy buttons of the free money entry; UI_Shop hides the iOS one and shows the
    /// Android one.
    /// </summary>
    public GameObject freemoney_ios;
    public GameObject freemoney_android;
    //金条
    public Text Text_money1;
    public GameObject moneybuy1;
    public GameObject moneynobuy1;
    public Text Text_money2;
    public GameObject moneybuy2;
    public GameObject moneynobuy2;

    /// <summary>
    /// Purchase result panel; success and fail are its two alternative children, and
    /// message_Jintiao shows the amount bought.
    /// </summary>
    public GameObject messageJintiao;//messageJintiao
    public GameObject success;
    public Text message_Jintiao;
    public GameObject fail;

    /// <summary>
    /// Confirmation panel for a money offer, showing its jintiao price and its money amount.
    /// </summary>
    public GameObject messageMoney;
    public GameObject getmoney;
    public Text message_Money_jintiao;
    public Text message_Money_money;

    /// <summary>
    /// Panel for the free claim, offering a plain reward or one doubled by a video.
    /// </summary>
    public GameObject messageDouble;
    public GameObject doublemoney;
    public Text message_doubleOld;
    public Text message_doubleNews;

    protected override void OnInit(object userData)
    {
        base.OnInit(userData);
        countdown = transform.Find("SafeArea/free/countdown/Text").GetComponent<Text>();
        btn_getFree = transform.Find("SafeArea/free/btn_getFree").gameObject;
        btn_nogetFree = transform.Find("SafeArea/free/btn_nogetFree").gameObject;

        Content = transform.Find("SafeArea/window/Scroll View/Viewport/Content").GetComponent<RectTransform>();
        Text_freemoney = transform.Find("SafeArea/window/Scroll View/Viewport/Content/freemoney/shop/num").GetComponent<Text>();
        freemoney_ios = transform.Find("SafeArea/window/Scroll View/Viewport/Content/freemoney/shop/buy/ios").gameObject;
        freemoney_android = transform.Find("SafeArea/window/Scroll View/Viewport/Content/freemoney/shop/buy/android").gameObject;

        Text_money1 = transform.Find("SafeArea/window/Scroll View/Viewport/Content/money1/shop/num").GetComponent<Text>();
        moneybuy1 = transform.Find("SafeArea/window/Scroll View/Viewport/Content/money1/shop/buy").gameObject;
        moneynobuy1 = transform.Find("SafeArea/window/Scroll View/Viewport/Content/money1/shop/nobuy").gameObject;

        Text_money2 = transform.Find("SafeArea/window/Scroll View/Viewport/Content/money2/shop/num").GetComponent<Text>();
        moneybuy2 = transform.Find("SafeArea/window/Scroll View/Viewport/Content/money2/shop/buy").gameObject;
        moneynobuy2 = transform.Find("SafeArea/window/Scroll View/Viewport/Content/money2/shop/nobuy").gameObject;

        messageJintiao = transform.Find("SafeArea/messageJintiao").gameObject;//messageJintiao
        success = transform.Find("SafeArea/messageJintiao/success").gameObject;
        message_Jintiao = transform.Find("SafeArea/messageJintiao/success/num").GetComponent<Text>();
        fail = transform.Find("SafeArea/messageJintiao/fail").gameObject;

        messageMoney = transform.Find("SafeArea/messageMoney").gameObject;
        getmoney = transform.Find("SafeArea/messageMoney/getmoney").gameObject;
        message_Money_jintiao = transform.Find("SafeArea/messageMoney/getmoney/jintiao").GetComponent<Text>();
        message_Money_money = transform.Find("SafeArea/messageMoney/getmoney/money").GetComponent<Text>();

        messageDouble = transform.Find("SafeArea/messageDouble").gameObject;
        doublemoney = transform.Find("SafeArea/messageDouble/double").gameObject;
        message_doubleOld = transform.Find("SafeArea/messageDouble/double/old").GetComponent<Text>();
        message_doubleNews = transform.Find("SafeArea/messageDouble/double/news").GetComponent<Text>();
    }
}
