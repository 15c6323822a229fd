/*
 * Shows how long the player was idle and what was earned, then pays out once and closes. A normal
 * close pays the base amount, a completed reward ad pays double (an unfinished one leaves the form
 * open), and spending 25 coin pays triple.
 * Every path goes through AddMoney, which spawns money icons and hands the scaled profit to
 * UI_Main. The coin button that is shown depends on whether the player could afford 25 coin when
 * the form opened.
 */
using System;
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using Restaurant;
using Restaurant.Game;

public class UI_Tips : UI_TipsComponent {
  public struct UITipsDto
  {
    public TimeSpan _time;
    public Money _profit;
    public ShopGame _game;
  }

  private static UI_Tips _inst;

  public static UI_Tips inst => _inst;

  public UITipsDto dataDto;

  protected override void OnInit(object userData)
  {
    _inst = this;
    base.OnInit(userData);
    // Both button labels use the same fixed cost of 25 that OnOpen and GuajiJintiao check.
    Text_guajijintiao.text = $"花费{SettingConstant.guaji_jintiao}金条";
    Text_unguajijintiao.text = $"花费{SettingConstant.guaji_jintiao}金条";
  }

  protected override void OnOpen(object userData)
  {
    base.OnOpen(userData);
    dataDto = (UITipsDto)userData;
    GuajiTime.text = dataDto._time.TimeFormatGuaJi();
    money.GetComponent<Text>().text = dataDto._profit.ToFormatString();
    if (GameEntry.playerData.coin.IsEnough(SettingConstant.guaji_jintiao))
    {
      UtilsGameObject.SetActive(btn_guajiJintiao, true);
      UtilsGameObject.SetActive(btn_unguajiJintiao, false);
    }
    else
    {
      UtilsGameObject.SetActive(btn_guajiJintiao, false);
      UtilsGameObject.SetActive(btn_unguajiJintiao, true);
    }
  }
  protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
  {
    base.OnUpdate(elapseSeconds, realElapseSeconds);
  }

  public void ResetGuaji(TimeSpan time, Money profit)
  {
    dataDto._time = time;
    dataDto._profit = profit;
    GuajiTime.text = dataDto._time.TimeFormatGuaJi();
    money.GetComponent<Text>().text = dataDto._profit.ToFormatString();
    // Text_X3 shows triple the profit, which is the amount GuajiJintiao pays.
    Text_X3.text = $"{(dataDto._profit * 3).ToFormatString()}";
  }

  public void OpenJintiaoWindow()
  {
    UtilsGameObject.SetActive(window, true);
    Text_X3.text = $"{(dataDto._profit * 3).ToFormatString()}";
  }

  public void CloseJintiaoWindow()
  {
    UtilsGameObject.SetActive(window, false);
  }

  public void GuajiVideo()
  {
    GameEntry.Advertisement.PlayRewardVideo(OnRewardVideoCallback);
  }

  private void OnRewardVideoCallback(bool complete)
  {
    if(complete)
    {
      AddMoney(2);
      GameEntry.UI.CloseUIForm(UIForm);
    }
  }

  public void GuajiJintiao()
  {
    // The balance is checked again at click time; if it falls short, nothing is paid and the form
    // still closes.
    if(GameEntry.playerData.coin.IsEnough(SettingConstant.guaji_jintiao))
    {
      GameEntry.playerData.coin.Minus(SettingConstant.guaji_jintiao);
      AddMoney(3);
    }
    UtilsGameObject.SetActive(window, false);
    GameEntry.UI.CloseUIForm(UIForm);
  }


  protected override void OnClose(object userData)
  {
    UtilsGameObject.SetActive(window, false);
    base.OnClose(userData);
  }

  public override void CloseUI()
  {
    AddMoney();
    GameEntry.UI.CloseUIForm(UIForm);
  }

  public void AddMoney(int num = 1)
  {
    List<Transform> list = UI_Main.inst.MoneyUIPools.CreateItem(AniPos.transform, 15);
    float delay = 0.025f;
    foreach (Transform v in list)
    {
      delay += 0.003f;
      v.GetComponent<Animation_money>().delaytime = delay;
      v.GetComponent<Animation_money>().Init();
    }
    // Fifteen icons leave delay at 0.025 + 15 × 0.003 = 0.07, so the delay argument is about 14.3 ×
    // the frame's deltaTime.
    UI_Main.inst.DelayMoney(dataDto._profit * num, (1 / delay) * Time.deltaTime, AniPos.transform);
  }
}
