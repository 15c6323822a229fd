/*
 * Shows a reward popup for either cash or gold bars, filling the old and new amounts from the
 * UIAwardDto passed at open. Closing grants the base reward, and a completed reward video grants
 * the larger one. Either way, coins fly from AniPos through UI_Main's pools, and then the form
 * closes. OnOpen must run first, because every grant path reads dataDto.
 */
using Restaurant;
using UnityEngine;
using UnityGameFramework.Runtime;

/// <summary>
/// 奖励界面
/// </summary>
public class UI_Award : UI_AwardComponent
{
	/// <summary>
	/// Set in OnInit, so inst refers to the most recently initialised popup.
	/// </summary>
	private static UI_Award _inst;
	public static UI_Award inst
	{
		get { return _inst; }
	}

	//界面传参
	public UIAwardDto dataDto;

	protected override void OnInit(object userData)
	{
		_inst = this;
		base.OnInit(userData);
	}
	protected override void OnOpen(object userData)
	{
		base.OnOpen(userData);
		// userData must box a UIAwardDto; any other type makes this cast throw.
		dataDto = (UIAwardDto)userData;

		switch (dataDto._type)
		{
			case UI_Award_Type.money:
				UtilsGameObject.SetActive(Money, true);
				UtilsGameObject.SetActive(Jintiao, false);
				Text_money_old.text = dataDto.money.ToFormatString();
				// The new figure is ten times the base, which matches AddMoney(10) in the video
				// callback: a base of 50 pairs with 500.
				Text_money_new.text = (dataDto.money * 10).ToFormatString();
				break;
			case UI_Award_Type.jintiao:
				UtilsGameObject.SetActive(Money, false);
				UtilsGameObject.SetActive(Jintiao, true);
				Text_jintiao_old.text = string.Format("x{0}", new Coin(1));
				Text_jintiao_new.text = string.Format("x{0}", new Coin(4));
				break;
		}
	}
	protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
	{
		base.OnUpdate(elapseSeconds, realElapseSeconds);
	}

	#region 点击功能
	/// <summary>
	/// 获得看视频奖励
	/// </summary>
	public void AwardVideo()
	{
		GameEntry.Advertisement.PlayRewardVideo(OnRewardVideoCallback);
	}
	/// <summary>
	/// 领取回调
	/// </summary>
	/// <param name="complete">是否成功</param>
	private void OnRewardVideoCallback(bool complete)
	{
		// A skipped or failed video leaves the popup open and grants nothing.
		if (complete)
		{
			//成功
			switch (dataDto._type)
			{
				case UI_Award_Type.money:
					AddMoney(10);
					break;
				case UI_Award_Type.jintiao:
					AddJintiao(4);
					break;
			}
			GameEntry.UI.CloseUIForm(UIForm);
		}
	}
	/// <summary>
	/// 关闭
	/// </summary>
	public void Close()
	{
		CloseUI();
	}

	//动画特效
	public void AddMoney(int num = 1)
	{
		var pool = UI_Main.inst.MoneyUIPools.CreateItem(AniPos.transform, 15);
		float delay = 0.025f;
			// Each item starts 0.003 s after the previous one. If 15 items come back, delay ends
			// at 0.025 + 15 × 0.003 = 0.07, so the rate passed below is about 14.3 × deltaTime.
			foreach (var item in pool)
			{
				delay += 0.003f;
				item.GetComponent<Animation_money>().delaytime = delay;
				item.GetComponent<Animation_money>().Init();
			}
		Money money = dataDto.money * num;
		UI_Main.inst.DelayMoney(money, 1 / delay * Time.deltaTime, AniPos.transform);
	}
	public void AddJintiao(int num = 1)
	{
		// Unity's integer Random.Range excludes the upper bound, so between 10 and 14 bars fly.
		int count = Random.Range(10, 15);
		var pool = UI_Main.inst.JintiaoUIPools.CreateItem(AniPos.transform, count);
		float delay = 0.025f;
		foreach (var item in pool)
		{
			delay += 0.003f;
			item.GetComponent<Animation_jintiao>().delaytime = delay;
			item.GetComponent<Animation_jintiao>().Init();
		}
		Coin coin = new Coin(num);
		UI_Main.inst.Delayjintiao(coin, 1 / delay * Time.deltaTime);
	}

	public override void CloseUI()
	{
		// Closing without the video still grants the base amount: the cash multiplier defaults to
		// 1, and a single gold bar is granted.
		switch (dataDto._type)
		{
			case UI_Award_Type.money:
				AddMoney();
				break;
			case UI_Award_Type.jintiao:
				AddJintiao();
				break;
		}
		GameEntry.UI.CloseUIForm(UIForm);
	}
	#endregion

	#region 数据结构
	/// <summary>
	/// 奖励界面数据
	/// </summary>
	public struct UIAwardDto
	{
		public UI_Award_Type _type;
		public Money money;
	}
	#endregion
}
