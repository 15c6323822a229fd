/*
 * Caches the card screen's widgets by fixed child paths: the scroll view and its content, and the
 * chest panel with a purchasable and a disabled variant per chest, plus their countdown and price
 * texts. It also caches the card list container with its item template. UI_Card fills and toggles
 * these, so the paths must match the prefab hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_CardComponent : UGui
{
	#region 组件注释
	public Image icon_updown;
	public RectTransform ScrollView;
	public RectTransform UIContent;
	public GameObject baoxiang;
	public GameObject buy_free;
	public Text countdown;
	public GameObject buy_unfree;
	public Text uncountdown;
	public GameObject buy_jintiao;
	public Text Text_jintiao;
	public GameObject buy_unjintiao;
	public Text Text_unjintiao;
	public GameObject buy_box;
	public Text Text_box;
	public GameObject buy_xianjin;
	public Text Text_money;
	public GameObject buy_unxianjin;
	public Text Text_unmoney;
	public RectTransform card;
	public RectTransform Content;
	public GameObject items;
	#endregion
	protected override void OnInit(object userData)
	{
		// Runs first; UI_Card's OnInit calls this before it writes the gold-bar price texts into
		// these fields.
		base.OnInit(userData);

		icon_updown = transform.Find("SafeArea/btn_updown").GetComponent<Image>();
		ScrollView = transform.Find("SafeArea/ScrollView").GetComponent<RectTransform>();
		UIContent = transform.Find("SafeArea/ScrollView/Viewport/Content").GetComponent<RectTransform>();
		baoxiang = transform.Find("SafeArea/ScrollView/Viewport/Content/baoxiang").gameObject;
		// Each chest has a buy and an unbuy object, and UI_Card activates exactly one of the pair
		// every frame.
		buy_free = transform.Find("SafeArea/ScrollView/Viewport/Content/baoxiang/box_free/buy").gameObject;
		countdown = transform.Find("SafeArea/ScrollView/Viewport/Content/baoxiang/box_free/buy/countdown").GetComponent<Text>();
		buy_unfree = transform.Find("SafeArea/ScrollView/Viewport/Content/baoxiang/box_free/unbuy").gameObject;
		uncountdown = transform.Find("SafeArea/ScrollView/Viewport/Content/baoxiang/box_free/unbuy/countdown").GetComponent<Text>();
		buy_jintiao = transform.Find("SafeArea/ScrollView/Viewport/Content/baoxiang/box_jintiao/buy").gameObject;
		Text_jintiao = transform.Find("SafeArea/ScrollView/Viewport/Content/baoxiang/box_jintiao/buy/num").GetComponent<Text>();
		buy_unjintiao = transform.Find("SafeArea/ScrollView/Viewport/Content/baoxiang/box_jintiao/unbuy").gameObject;
		Text_unjintiao = transform.Find("SafeArea/ScrollView/Viewport/Content/baoxiang/box_jintiao/unbuy/num").GetComponent<Text>();
		// box sits beside the gold-bar buttons and replaces them while free boxes remain.
		buy_box = transform.Find("SafeArea/ScrollView/Viewport/Content/baoxiang/box_jintiao/box").gameObject;
		Text_box = transform.Find("SafeArea/ScrollView/Viewport/Content/baoxiang/box_jintiao/box/num").GetComponent<Text>();
		buy_xianjin = transform.Find("SafeArea/ScrollView/Viewport/Content/baoxiang/box_money/buy").gameObject;
		Text_money = transform.Find("SafeArea/ScrollView/Viewport/Content/baoxiang/box_money/buy/num").GetComponent<Text>();
		buy_unxianjin = transform.Find("SafeArea/ScrollView/Viewport/Content/baoxiang/box_money/unbuy").gameObject;
		Text_unmoney = transform.Find("SafeArea/ScrollView/Viewport/Content/baoxiang/box_money/unbuy/num").GetComponent<Text>();
		card = transform.Find("SafeArea/ScrollView/Viewport/Content/card").GetComponent<RectTransform>();
		// Content and items are the parent and the template handed to SetScrollViewData.
		Content = transform.Find("SafeArea/ScrollView/Viewport/Content/card/Content").GetComponent<RectTransform>();
		items = transform.Find("SafeArea/ScrollView/Viewport/Content/items").gameObject;
	}
}
