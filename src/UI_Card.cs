/*
 * Runs the card collection screen. It sorts every card from CardComponent into owned then unowned,
 * binds one scroll item per card, and draws each face, level, progress bar and NEW badge. Each
 * frame it switches the chest buttons between free, free-box count, gold-bar and cash purchase
 * states. Every purchase path takes its cost and then opens the draw screen with three random
 * cards. The island data and ShopGame in UICardDto supply the cash balance, the per-island chest
 * price and the spending call.
 */
using UnityEngine;
using UnityGameFramework.Runtime;
using UnityEngine.UI;
using Restaurant;
using System;
using System.Collections.Generic;
using Restaurant.Game;

/// <summary>
/// 卡片
/// </summary>
public class UI_Card : UI_CardComponent
{
	private static UI_Card _inst;
	public static UI_Card inst
	{
		get { return _inst; }
	}

	//界面传参
	public UICardDto dataDto;

	public List<Transform> list;//实例化条目列表
	public List<CardData> cardList;//卡片数据
	public Money money;//抽卡价格
	/// <summary>
	/// Hex colours indexed by card Rare for the level and description text, so Rare must be 0, 1 or
	/// 2.
	/// </summary>
	List<string> RareColor = new List<string>() { "105623", "133850", "4E2E10" };

	SettingComponent settingComponent;

	protected override void OnInit(object userData)
	{
		_inst = this;
		base.OnInit(userData);

		//获取设置信息
		settingComponent = UnityGameFramework.Runtime.GameEntry.GetComponent<SettingComponent>();
		//获取金条价格
		Text_jintiao.text = string.Format("X{0}", SettingConstant.card_base_jintiao);
		Text_unjintiao.text = string.Format("X{0}", SettingConstant.card_base_jintiao);
	}

	/// <summary>
	/// 卡片排序
	/// </summary>
	/// <param name="list"></param>
	private void SortList(CardData[] list)
	{
		this.cardList = new List<CardData>();
		//拥有卡片
		List<CardData> _list1 = new List<CardData>();
		//未拥有卡片
		List<CardData> _list2 = new List<CardData>();

		for (int i = 0; i < list.Length; i++)
		{
			//区分拥有和未拥有卡片
			if (list[i].Unlocked)
			{
				_list1.Add(list[i]);
			}
			else
			{
				_list2.Add(list[i]);
			}
		}

		//拥有卡片排序，根据几星->解锁时间从先往后
		for (int i = 0; i < _list1.Count; i++)
		{
			// Swaps move higher Rare forward, and on equal Rare the earlier Unlocktime moves
			// forward. Take Rare values 1, 2, 2, where the two 2s were unlocked on days 5 and 3:
			// the result is the day-3 card, then the day-5 card, then the 1.
			for (int j = i + 1; j < _list1.Count; j++)
			{
				if (_list1[i].Rare < _list1[j].Rare)
				{
					CardData temp = _list1[i];
					_list1[i] = _list1[j];
					_list1[j] = temp;
				}
				else if (_list1[i].Rare == _list1[j].Rare)
				{
					if (DateTime.Compare(_list1[i].Unlocktime, _list1[j].Unlocktime) > 0)
					{
						CardData temp = _list1[i];
						_list1[i] = _list1[j];
						_list1[j] = temp;
					}
				}
			}
		}
		//未拥有卡片，根据几星从先往后
		for (int i = 0; i < _list2.Count; i++)
		{
			// Unowned cards are ordered by Rare alone, highest first.
			for (int j = i + 1; j < _list2.Count; j++)
			{
				if (_list2[i].Rare < _list2[j].Rare)
				{
					CardData temp = _list2[i];
					_list2[i] = _list2[j];
					_list2[j] = temp;
				}
			}
		}

		//按拥有卡片-未拥有卡片的顺序排序
		foreach (var item in _list1)
		{
			// cardList holds owned cards first and then unowned cards, and InitCard relies on each
			// index matching its scroll item.
			this.cardList.Add(item);
		}
		foreach (var item in _list2)
		{
			this.cardList.Add(item);
		}
	}
	protected override void OnOpen(object userData)
	{
		base.OnOpen(userData);
		dataDto = (UICardDto)userData;
		UtilsGameObject.SetActive(baoxiang, true);
		InitCard();
	}
	protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
	{
		base.OnUpdate(elapseSeconds, realElapseSeconds);
		// Both free-chest states show the same countdown, so it stays right whichever one is
		// active.
		countdown.text = GameEntry.Shop.FreeTreasureBox.NextTime.TimeFormat(false);
		uncountdown.text = GameEntry.Shop.FreeTreasureBox.NextTime.TimeFormat(false);
		if (GameEntry.Shop.FreeTreasureBox.ReachTime)
		{
			UtilsGameObject.SetActive(buy_free, true);
			UtilsGameObject.SetActive(buy_unfree, false);
		}
		else
		{
			UtilsGameObject.SetActive(buy_free, false);
			UtilsGameObject.SetActive(buy_unfree, true);
		}

		int freeBoxes = settingComponent.GetInt("FreeBox");
		// A positive FreeBox setting shows the free-box count and hides both gold-bar buttons; the
		// cash buttons are left as they were.
		if (settingComponent.GetInt("FreeBox") > 0)
		{
			UtilsGameObject.SetActive(buy_box, true);
			UtilsGameObject.SetActive(buy_jintiao, false);
			UtilsGameObject.SetActive(buy_unjintiao, false);
			Text_box.text = string.Format("X{0}", freeBoxes);
		}
		else
		{
			UtilsGameObject.SetActive(buy_box, false);
			//金条购买卡片
			if (GameEntry.playerData.coin.IsEnough(SettingConstant.card_base_jintiao))
			{
				UtilsGameObject.SetActive(buy_jintiao, true);
				UtilsGameObject.SetActive(buy_unjintiao, false);
			}
			else
			{
				UtilsGameObject.SetActive(buy_jintiao, false);
				UtilsGameObject.SetActive(buy_unjintiao, true);
			}
			//现金购买卡片
			if (dataDto.islandData.money > money)
			{
				// Reached only when the island's cash is strictly greater than the chest price; an
				// equal balance takes the disabled branch.
				UtilsGameObject.SetActive(buy_xianjin, true);
				UtilsGameObject.SetActive(buy_unxianjin, false);
			}
			else
			{
				UtilsGameObject.SetActive(buy_xianjin, false);
				UtilsGameObject.SetActive(buy_unxianjin, true);
			}
		}
	}

	#region 点击功能
	/// <summary>
	/// 初始化卡片
	/// </summary>
	public void InitCard()
	{
		SortList(UnityGameFramework.Runtime.GameEntry.GetComponent<CardComponent>().GetCardList());
		List<string> ids = new List<string>();
		for (int i = 0; i < this.cardList.Count; i++)
		{
			ids.Add(this.cardList[i].CardId.ToString());
		}
		// The item transforms returned here are paired with cardList by index below, one per card
		// id.
		list = list.SetScrollViewData(ids, Content, items);
		//获取金箱子
		string _money = UnityGameFramework.Runtime.GameEntry.GetComponent<IslandComponent>().GetMoneyBoxById(dataDto.islandData.islandId);
		// An empty stored price falls back to card_base_money; any other string is parsed as a
		// double, so a malformed value throws.
		money = new Money(_money != "" ? double.Parse(_money) : SettingConstant.card_base_money);
		// Resets the content's vertical position to 0 on every open.
		UIContent.localPosition = new Vector3(UIContent.localPosition.x, 0, UIContent.localPosition.z);
		Text_money.text = "X" + money.ToFormatString();
		Text_unmoney.text = "X" + money.ToFormatString();

		//卡片列表
		for (int i = 0; i < list.Count; i++)
		{
			//卡片图片
			list[i].Find("Unlock").GetComponent<Image>().sprite = UILoadSprite.inst.GetSprite("icon_card_unlock" + this.cardList[i].CardId);
			//卡片背面
			list[i].Find("Lock").GetComponent<Image>().sprite = UILoadSprite.inst.GetSprite("icon_card_beimian" + this.cardList[i].Rare);
			CardFreshen(list[i].gameObject, cardList[i]);
		}
	}
	/// <summary>
	/// 刷新卡片状态
	/// </summary>
	/// <param name="go"></param>
	/// <param name="card"></param>
	private void CardFreshen(GameObject go, CardData card)
	{
		if (card.Unlocked)
		{
			UtilsGameObject.SetActive(go.transform.Find("Unlock"), true);
			UtilsGameObject.SetActive(go.transform.Find("Lock"), false);
			go.transform.Find("Unlock/level").GetComponent<Text>().text = card.Level.ToString();
			go.transform.Find("Unlock/level").GetComponent<Text>().color = UtilsColor.GetColor(RareColor[card.Rare]);
			go.transform.Find("Unlock/desc").GetComponent<Text>().text = card.Desc;
			go.transform.Find("Unlock/desc").GetComponent<Text>().color = UtilsColor.GetColor(RareColor[card.Rare]);
			//是否满级
			if (card.CanUpgrade)
			{
				UtilsGameObject.SetActive(go.transform.Find("Unlock/up"), true);
				UtilsGameObject.SetActive(go.transform.Find("Unlock/btn_Upgrade"), true);
				UtilsGameObject.SetActive(go.transform.Find("Unlock/Slider"), false);
			}
			else
			{
				UtilsGameObject.SetActive(go.transform.Find("Unlock/up"), false);
				UtilsGameObject.SetActive(go.transform.Find("Unlock/btn_Upgrade"), false);
				UtilsGameObject.SetActive(go.transform.Find("Unlock/Slider"), true);
				// Progress toward the next level, cast to float so integer division doesn't
				// truncate it: 3 of 10 cards gives 0.3 and the label 3/10.
				go.transform.Find("Unlock/Slider").GetComponent<Slider>().value = (float)card.LevelCardNum / card.UpgradeCardNum;
				go.transform.Find("Unlock/Slider/Text").GetComponent<Text>().text = card.LevelCardNum + "/" + card.UpgradeCardNum;
			}
			//NEW显示
			if (DateTime.Now.Year == card.Unlocktime.Year)
			{
				if (DateTime.Now.Month == card.Unlocktime.Month)
				{
					if (DateTime.Now.Day == card.Unlocktime.Day)
					{
						// Unlocked today by local date (same year, month and day), so the badge
						// shows and the return skips the hide below.
						UtilsGameObject.SetActive(go.transform.Find("Unlock/new"), true);
						return;
					}
				}
			}
			UtilsGameObject.SetActive(go.transform.Find("Unlock/new"), false);
		}
		else
		{
			// Unowned cards show only the rarity back set in InitCard.
			UtilsGameObject.SetActive(go.transform.Find("Unlock"), false);
			UtilsGameObject.SetActive(go.transform.Find("Lock"), true);
		}
	}
	/// <summary>
	/// 打开免费箱子
	/// </summary>
	public void OpenFreeBox()
	{
		//开免费卡片
		DoDrawCard();
	}
	/// <summary>
	/// 打开箱子
	/// </summary>
	public void OpenBox()
	{
		//减少次数
		settingComponent.SetInt("FreeBox", settingComponent.GetInt("FreeBox") - 1);
		//开卡片
		DoDrawCard(false);
	}
	/// <summary>
	/// 打开金条箱子
	/// </summary>
	public void OpenJintiaoBox()
	{
		//减少金条
		GameEntry.playerData.coin.Minus(SettingConstant.card_base_jintiao);
		//开卡片
		DoDrawCard(false);
	}
	/// <summary>
	/// 打开现金箱子
	/// </summary>
	public void OpenMoneyBox()
	{
		//减少现金
		string _money = (money * SettingConstant.card_multiple_money).Value.ToString();
		// The island's stored price becomes the current price times card_multiple_money, while the
		// charge below still uses the current price; the next InitCard reads the new one.
		UnityGameFramework.Runtime.GameEntry.GetComponent<IslandComponent>().UpdateMoneyBox(dataDto.islandData.islandId, _money);
		//减少玩家货币
		dataDto.game.UseMoney(money);
		//开卡片
		DoDrawCard(false);
	}

	/// <summary>
	/// 随机出三张卡
	/// </summary>
	/// <param name="isFree"></param>
	private void DoDrawCard(bool isFree = true)
	{
		// Only OpenFreeBox passes IsFree true; each draw asks CardComponent for three random cards
		// and hands them to UI_DrawCard.
		UI.OpenUIForm("Assets/GameMain/UI/UI_DrawCard/Resources/UI_DrawCard.prefab", "DefaultGroup", new UI_DrawCard.UIDrawCardDto
		{
			cards = UnityGameFramework.Runtime.GameEntry.GetComponent<CardComponent>().GetRandomCard(3),
			IsFree = isFree
		});
	}

	/// <summary>
	/// 升级卡片
	/// </summary>
	/// <param name="go"></param>
	public void UPgradeCard(GameObject go)
	{
		for (int i = 0; i < cardList.Count; i++)
		{
			// go.name must equal the card id's string form; each matching card is upgraded, and go
			// is redrawn from the same CardData.
			if (cardList[i].CardId.ToString() == go.name)
			{
				GameEntry.Card.UpgradeCard(cardList[i].CardId);
				CardFreshen(go, cardList[i]);
			}
		}
	}

	public override void CloseUI()
	{
		// Closing hands control to UI_Main.OpenDaoyu rather than closing this form here.
		UI_Main.inst.OpenDaoyu();
	}
	#endregion

	#region 数据结构
	/// <summary>
	/// 卡片界面数据
	/// </summary>
	public struct UICardDto
	{
		/// <summary>
		/// Supplies the islandId for the chest price and the cash balance compared in OnUpdate.
		/// </summary>
		public Restaurant.Game.IslandData islandData;
		/// <summary>
		/// Spends cash in OpenMoneyBox.
		/// </summary>
		public ShopGame game;
	}
	#endregion
}
