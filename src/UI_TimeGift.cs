/*
 * Shows one of three timed gift packs, picked by the purchaser row whose id equals the enum value
 * passed in when the form opens. InitTime reads that row for the saving text, the reward amounts
 * and which progress strip to show. FreshenFree fills that strip from the per-pack ad count kept
 * in settings. Each completed reward ad raises the count, and the reward window appears when the
 * count reaches the row's ad quota or when the in-app purchase succeeds. GetTime then animates and
 * grants the money and coins through UI_Main, adds the boxes to the stored box total, marks the
 * pack as taken and resets the shop timer.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using GameFramework.DataTable;
using Restaurant;
using Restaurant.Game;
using UnityEngine;
using UnityEngine.UI;

public class UI_TimeGift : UI_TimeGiftComponent
{
    /// <summary>
    /// The values are used directly as purchaser table ids, and the member names build the settings
    /// keys, so renaming or renumbering a member changes which row and which saved counters a pack
    /// uses.
    /// </summary>
    public enum Type : int
    {
        Time1 = 2,
        Time2 = 3,
        Time3 = 4,
    }

    /// <summary>
    /// Passed as userData when the form opens; _profitSpeed is multiplied by the row's money field
    /// to give the cash reward.
    /// </summary>
    public struct UITimeGiftDto
    {
        public Type type;
        public Money _profitSpeed;
    }

    private static UI_TimeGift _inst;

    public static UI_TimeGift inst => _inst;

    private IDataTable<DRPurchaser> dRPurchasers;

    public UITimeGiftDto dataDto;

    private UnityGameFramework.Runtime.SettingComponent settingComponent;

    /// <summary>
    /// Reward amounts are computed once in InitTime and reused by both the panel texts and the
    /// reward window texts, and by GetTime when granting.
    /// </summary>
    private Money TimeMoney;
    private Coin TimeCoin;
    private int TimeBox;

    protected override void OnInit(object userData)
    {
        _inst = this;
        base.OnInit(userData);
        dRPurchasers = GameEntry.Purchaser.PurchasersTable;
        settingComponent = UnityGameFramework.Runtime.GameEntry.GetComponent<UnityGameFramework.Runtime.SettingComponent>();
        // The lambda reads GameEntry.Shop.NewUserDiscountTimeCounter on every call instead of
        // storing the value at init time.
        Text_Countdown.GetComponent<UITimeCountDown>().timeCounterGetter = () =>
        {
            return GameEntry.Shop.NewUserDiscountTimeCounter;
        };
        Text_Countdown.GetComponent<UITimeCountDown>().countDownCallBack = CloseUI;
    }

    protected override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        // Unboxing throws InvalidCastException unless userData is a UITimeGiftDto. The reward
        // window is hidden on every open, so it starts closed until a later step shows it.
        dataDto = (UITimeGiftDto)userData;
        InitTime();
        UtilsGameObject.SetActive(window, false);
    }

    protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void InitTime()
    {
        DRPurchaser purchaser = GameEntry.Purchaser.GetPurchaser((int)dataDto.type);
        save.text = purchaser.preferential;

        // The ios group is always hidden and the android group always shown, whatever the
        // platform.
        UtilsGameObject.SetActive(ios, false);
        UtilsGameObject.SetActive(android, true);
        FreshenFree();
        TimeMoney = dataDto._profitSpeed * purchaser.money;
        TimeCoin = new Coin(purchaser.adcoin);
        TimeBox = purchaser.baoxiang;
        // Only the strip for the current pack is made visible; any other value leaves all three
        // strips as they were.
        switch (dataDto.type)
        {
            case Type.Time1:
                UtilsGameObject.SetActive(ScrollView1, true);
                UtilsGameObject.SetActive(ScrollView2, false);
                UtilsGameObject.SetActive(ScrollView3, false);
                break;
            case Type.Time2:
                UtilsGameObject.SetActive(ScrollView1, false);
                UtilsGameObject.SetActive(ScrollView2, true);
                UtilsGameObject.SetActive(ScrollView3, false);
                break;
            case Type.Time3:
                UtilsGameObject.SetActive(ScrollView1, false);
                UtilsGameObject.SetActive(ScrollView2, false);
                UtilsGameObject.SetActive(ScrollView3, true);
                break;
            default: break;
        }

        Text_TimeMoney.text = $"{TimeMoney.ToFormatString()}";
        Text_TimeJintiao.text = $"X{TimeCoin}金条";
        Text_TimeBox.text = $"X{TimeBox}宝箱";
    }

    private void FreshenFree()
    {
        // The key is "GiftFreeTimes" plus the enum member name, for example "GiftFreeTimesTime2"
        // for type 3, so each pack keeps its own ad count.
        int freeTimes = settingComponent.GetInt("GiftFreeTimes" + System.Enum.GetName(typeof(Type), dataDto.type));
        switch (dataDto.type)
        {
            case Type.Time1:
                // Child i gets the filled sprite when i <= count - 1, so the first count children
                // are filled: with a count of 2, children 0 and 1 are filled and the rest stay
                // empty.
                for (int i = 0; i < Content1.transform.childCount; i++)
                {
                    Content1.transform.GetChild(i).GetComponent<Image>().sprite = UILoadSprite.inst.GetSprite((freeTimes - 1) >= i ? "img_shangdian_jindu2" : "img_shangdian_jindu");
                }
                break;
            case Type.Time2:
                for (int i = 0; i < Content2.transform.childCount; i++)
                {
                    Content2.transform.GetChild(i).GetComponent<Image>().sprite = UILoadSprite.inst.GetSprite((freeTimes - 1) >= i ? "img_shangdian_jindu2" : "img_shangdian_jindu");
                }
                break;
            case Type.Time3:
                for (int i = 0; i < Content3.transform.childCount; i++)
                {
                    Content3.transform.GetChild(i).GetComponent<Image>().sprite = UILoadSprite.inst.GetSprite((freeTimes - 1) >= i ? "img_shangdian_jindu2" : "img_shangdian_jindu");
                }
                break;
            default: break;
        }
    }

    #region 事件

    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
        CloseUI();
    }

    /// <summary>
    /// 领取
    /// </summary>
    public void GetTime()
    {
        UtilsGameObject.SetActive(window, false);
        // The animations start from the reward window's icons, and each one returns its final
        // stagger delay; MoneyAni's ten items end at 0.025 + 10 × 0.003 = 0.055.
        MoneyAni(Text_timemoney.transform.parent, out float mo);
        CoinAni(Text_timejintiao.transform.parent, out float c);
        BoxAni(Text_timebox.transform.parent, out float b);
        // The second argument is (1 / delay) × the frame's deltaTime; with 0.055 that is about
        // 18.2 × deltaTime, so it depends on the current frame time.
        UI_Main.inst.DelayMoney(TimeMoney, (1 / mo) * Time.deltaTime);
        UI_Main.inst.Delayjintiao(TimeCoin, (1 / c) * Time.deltaTime);
        // Boxes are not granted directly but added to the saved "FreeBox" total, and "GiftFree"
        // plus the member name is set true for this pack.
        settingComponent.SetInt("FreeBox", settingComponent.GetInt("FreeBox") + TimeBox);
        settingComponent.SetBool("GiftFree" + System.Enum.GetName(typeof(Type), dataDto.type), true);
        GameEntry.Shop.ResetTimeCounter();
        CloseUI();
    }

    /// <summary>
    /// 限时免费礼包
    /// </summary>
    public void FreeTime()
    {
        GameEntry.Advertisement.PlayRewardVideo(FreeTimeVideoCallback);
    }

    private void FreeTimeVideoCallback(bool complete)
    {
        // A skipped or failed ad leaves the count unchanged.
        if (!complete)
        {
            return;
        }

        int freeTimes = settingComponent.GetInt("GiftFreeTimes" + System.Enum.GetName(typeof(Type), dataDto.type));
        freeTimes++;
        int adTimes = GameEntry.Purchaser.GetPurchaser((int)dataDto.type).adtimes;
        // The window opens once the new count reaches the row's adtimes; with adtimes 3, the third
        // completed ad opens it. The count is saved in either case and keeps rising past the quota
        // on later ads.
        if (freeTimes >= adTimes)
        {
            UtilsGameObject.SetActive(window, true);
            Text_timebox.text = $"X{TimeBox}宝箱";
            Text_timejintiao.text = $"X{TimeCoin}金条";
            Text_timemoney.text = $"{TimeMoney.ToFormatString()}";
        }
        settingComponent.SetInt("GiftFreeTimes" + System.Enum.GetName(typeof(Type), dataDto.type), freeTimes);
        FreshenFree();
    }

    /// <summary>
    /// 限时购买礼包
    /// </summary>
    public void BuyTimeGift()
    {
        //打开购买界面
        UI_Shadow.inst?.Close();
        // The shadow form is opened before the purchase starts and closed in OnTimeCallback
        // whichever way the purchase ends; any earlier shadow is closed first so two are not
        // stacked.
        GameEntry.UI.OpenUIForm("Assets/GameMain/UI/UI_Shadow/Resources/UI_Shadow.prefab", "DefaultGroup");
        GameEntry.Purchaser.BuyProduct((int)dataDto.type, OnTimeCallback);
    }

    private void OnTimeCallback(Restaurant.PurchaserComponent.PurchaserResult rst)
    {
        // A failed purchase only closes the shadow and logs, and the reward window stays hidden.
        UI_Shadow.inst?.Close();
        var productId = rst.productId;
        if (rst.success)
        {
            UtilsGameObject.SetActive(window, true);
            Text_timebox.text = $"X{TimeBox}宝箱";
            Text_timejintiao.text = $"X{TimeCoin}金条";
            Text_timemoney.text = $"{TimeMoney.ToFormatString()}";
        }

        Debug.LogFormat($"[PurchaserCallback] productId:{productId} result:{rst.success}");
    }

    public void BuyTimeGiftTest()
    {
        UtilsGameObject.SetActive(window, true);
        Text_timebox.text = $"X{TimeBox}宝箱";
        Text_timejintiao.text = $"X{TimeCoin}金条";
        Text_timemoney.text = $"{TimeMoney.ToFormatString()}";
    }

    #endregion 事件

    #region 动画方法
    /// <summary>
    /// Spawns num pooled box icons under pos with staggered start delays: with num 3 the items get
    /// 0.025, 0.028 and 0.031, and delay comes back as 0.034.
    /// </summary>
    public void BoxAni(Transform pos, out float delay, int num = 3)
    {
        delay = 0.025f;
        List<Transform> list = UI_Main.inst.BoxUIPools.CreateItem(pos, num);
        foreach (Transform v in list)
        {
            v.GetComponent<Animation_box>().delaytime = delay;
            delay += 0.003f;
            v.GetComponent<Animation_box>().Init();
        }
    }

    public void CoinAni(Transform pos, out float delay)
    {
        delay = 0.025f;
        // Random.Range with ints excludes the upper bound, so 10 to 14 coins are spawned; with 12
        // coins the returned delay is 0.025 + 12 × 0.003 = 0.061.
        int num = UnityEngine.Random.Range(10, 15);
        List<Transform> list = UI_Main.inst.JintiaoUIPools.CreateItem(pos, num);
        foreach (Transform v in list)
        {
            v.GetComponent<Animation_jintiao>().delaytime = delay;
            delay += 0.003f;
            v.GetComponent<Animation_jintiao>().Init();
        }
    }

    public void MoneyAni(Transform pos, out float delay)
    {
        delay = 0.025f;
        List<Transform> list = UI_Main.inst.MoneyUIPools.CreateItem(pos.transform, 10);
        foreach (Transform v in list)
        {
            // Here the delay grows before it is assigned, so the first of the ten items starts at
            // 0.028 and the last at 0.055.
            delay += 0.003f;
            v.GetComponent<Animation_money>().delaytime = delay;
            v.GetComponent<Animation_money>().Init();
        }
    }
    #endregion

    public override void CloseUI()
    {
        // Close and GetTime both end here, so HideIcon(true) is called every time this class
        // closes the form.
        UI_Main.inst.HideIcon(true);
        UI.CloseUIForm(UIForm);
    }
}
