/*
 * Looks up the award window, the cash and gold-bar panels with their old and new amount texts, and
 * the AniPos anchor by fixed child paths under SafeArea, so renaming those children breaks the
 * lookups.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_AwardComponent : UGui
{
	#region 组件注释
	public GameObject window;
	public GameObject Jintiao;
	public Text Text_jintiao_old;
	public Text Text_jintiao_new;
	public GameObject Money;
	public Text Text_money_old;
	public Text Text_money_new;
	public GameObject AniPos;
	#endregion
	protected override void OnInit(object userData)
	{
		// UI_Award reads these fields from OnOpen onward, so the paths must match the prefab.
		base.OnInit(userData);

		window = transform.Find("SafeArea/window").gameObject;
		Jintiao = transform.Find("SafeArea/window/Jintiao").gameObject;
		Text_jintiao_old = transform.Find("SafeArea/window/Jintiao/old/Text").GetComponent<Text>();
		Text_jintiao_new = transform.Find("SafeArea/window/Jintiao/new/Text").GetComponent<Text>();
		Money = transform.Find("SafeArea/window/Money").gameObject;
		Text_money_old = transform.Find("SafeArea/window/Money/old/Text").GetComponent<Text>();
		Text_money_new = transform.Find("SafeArea/window/Money/new/Text").GetComponent<Text>();
		AniPos = transform.Find("SafeArea/window/AniPos").gameObject;
	}
}
