/*
 * A shop panel with two parts: a shop-level upgrade bought in steps of 1, 10, 50 or up to the
 * maximum (InitDianpu), and a timed commodity upgrade that can be finished with coins or shortened
 * by reward videos (InitCaipin). OnOpen slides the window up from a start point and subscribes to
 * the commodity's upgrade-finished event, which OnClose removes. OnUpdate toggles the buttons
 * against their greyed twins every frame from current affordability. CloseUI slides the window
 * back down before the form is closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GameFramework.DataTable;
using Restaurant;
using Restaurant.Game;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

public class UI_Info : UI_InfoComponent
{
    private static UI_Info _inst;

    public static UI_Info inst
    {
        get { return _inst; }
    }

    public UIInfoDto dataDto;
    /// <summary>
    /// The selected step size. OnOpen does not reset it, so the last choice carries over and
    /// InitDianpu reapplies it.
    /// </summary>
    public Type _type;
    /// <summary>
    /// True while the window slides in or out; CloseUI does nothing while it is set.
    /// </summary>
    public bool IsTweening;
    /// <summary>
    /// The number of levels the next shop upgrade adds, derived from _type.
    /// </summary>
    public int level;
    /// <summary>
    /// The price for that many levels, cached by InitDianpu and UpLevel and checked every frame.
    /// </summary>
    public Money moneyNum;
    public TimeSpan studyTime;

    protected override void OnInit(object userData)
    {
        _inst = this;

        base.OnInit(userData);
        // Computed once per form instance and used both as the slide-in start and as the slide-out
        // target y.
        windowPoint = InitPoint(Direction.bottom, 200);
    }

    public Vector3 windowPoint;

    protected override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        IsTweening = true;
        this.dataDto = (UIInfoDto)userData;

        InitDianpu();
        InitCaipin();

        // Subscribed on each open and removed in OnClose through dataDto, so the DTO must not
        // change in between.
        dataDto.shop.CommodityData.onUpgradeFinished += OnFinishUPgrade;

        UtilsGameObject.SetActive(Change, false);

        window.transform.localPosition = windowPoint;

        window.transform.DOLocalMoveY(0, 0.5f).OnComplete(OnCompleteWindow);
    }

    public void OnCompleteWindow()
    {
        IsTweening = false;
    }

    protected override void OnClose(object userData)
    {
        base.OnClose(userData);

        dataDto.shop.CommodityData.onUpgradeFinished -= OnFinishUPgrade;
    }

    protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);

        // Both checks run every frame, so the buttons follow money changes without an explicit
        // refresh.
        if (dataDto.shop.MoneyEnough(this.moneyNum))
        {
            UtilsGameObject.SetActive(btn_upLevel, true);
            UtilsGameObject.SetActive(btn_unUpLevel, false);
        }
        else
        {
            UtilsGameObject.SetActive(btn_upLevel, false);
            UtilsGameObject.SetActive(btn_unUpLevel, true);
        }

        if (dataDto.shop.MoneyEnough(this.dataDto.data.commodityData.UpgradeCost))
        {
            UtilsGameObject.SetActive(btn_study, true);
            UtilsGameObject.SetActive(btn_unstudy, false);
        }
        else
        {
            UtilsGameObject.SetActive(btn_study, false);
            UtilsGameObject.SetActive(btn_unstudy, true);
        }

        // Once the commodity is at max this does nothing, because InitCaipin has already shown the
        // max state.
        if (!this.dataDto.data.commodityData.IsMax)
        {
            if (this.dataDto.data.commodityData.Upgrading)
            {
                Text_studyTime.text = this.dataDto.data.commodityData.GetUpgradeLeftTime().TimeFormat(false);
                UtilsGameObject.SetActive(studyFood, false);
                UtilsGameObject.SetActive(studyingFood, true);
                // The coin button shows the cost of finishing the timer now, and its greyed twin
                // shows the same cost when coins are short.
                if (GameEntry.playerData.coin.IsEnough(this.dataDto.data.commodityData.FinishUpgradeCoin))
                {
                    UtilsGameObject.SetActive(btn_jintiao, true);
                    UtilsGameObject.SetActive(btn_unjintiao, false);
                    Text_jintiaonum.text = string.Format("{0} 完成", this.dataDto.data.commodityData.FinishUpgradeCoin);
                }
                else
                {
                    UtilsGameObject.SetActive(btn_jintiao, false);
                    UtilsGameObject.SetActive(btn_unjintiao, true);
                    Text_unjintiaonum.text = string.Format("{0} 完成", this.dataDto.data.commodityData.FinishUpgradeCoin);
                }
            }
            else
            {
                UtilsGameObject.SetActive(studyFood, true);
                UtilsGameObject.SetActive(studyingFood, false);
            }
        }
    }

    /// <summary>
    /// The upgrade-finished event rebuilds both sections from the current data.
    /// </summary>
    private void OnFinishUPgrade(object sender, EventArgs e)
    {
        InitCaipin();
        InitDianpu();
    }

    public void Close()
    {
        CloseUI();
    }

    /// <summary>
    /// Waits 0.5 s, hides Change, then slides the window back to its start y. The form is closed
    /// only when that slide ends.
    /// </summary>
    IEnumerator DelayClose()
    {
        yield return new WaitForSeconds(0.5f);
        UtilsGameObject.SetActive(Change, false);
        window.transform.DOLocalMoveY(windowPoint.y, 0.5f).OnComplete(OnCloseComplete);
    }

    private void OnCloseComplete()
    {
        UI_Main.inst.HideIcon(true);
        GameEntry.UI.CloseUIForm(this.UIForm);
        IsTweening = false;
    }

    void InitDianpu()
    {
        Shop shop = dataDto.shop;
        // Multiplying by 1f forces float division; for example, PowerStep 3 of 5 gives 0.6.
        Progress.value = 1f * this.dataDto.data.PowerStep / this.dataDto.data.PowerStepLevelCount;
        Text_Name.text = this.dataDto.data.Name;
        Text_Level.text = "Lv." + shop.Level;
        Text_nowdata.text = (string)shop.CommodityPrice;
        switch (_type)
        {
            case Type.x1:
                level = 1;
                break;
            case Type.x10:
                level = 10;
                break;
            case Type.x50:
                level = 50;
                break;
            case Type.MAX:
                // MAX buys up to GetMaxUpgradeLevel. With a max of 120 and a current level of 100
                // that is 20 levels, and at or past the max it falls back to 1.
                level = dataDto.shop.GetMaxUpgradeLevel() - dataDto.shop.Level;
                if (level <= 0)
                {
                    level = 1;
                }

                break;
        }

        Text_LevelAdd.text = "+" + level;
        // The cost and the next price are looked up for the target level, which is data.Level plus
        // the step.
        moneyNum = dataDto.shop.GetUpgradePrice(dataDto.data.Level + level);
        Text_nextdata.text = dataDto.shop.GetLevelCommodityPrice(dataDto.data.Level + level).ToFormatString();
        Text_num.text = moneyNum.ToFormatString();
        Text_Unnum.text = moneyNum.ToFormatString();
    }

    void InitCaipin()
    {
        ShopData data = this.dataDto.data;
        Shop shop = dataDto.shop;
        CommodityData commodityData = data.commodityData;
        int num = commodityData.level;
        for (int i = 0; i < star.transform.childCount; i++)
        {
            // Star i is lit when the commodity level is at least i+1; for example, level 2 with
            // five stars lights the first two.
            star.transform.GetChild(i).GetComponent<Image>().sprite =
                UILoadSprite.inst.GetSprite(num >= i + 1 ? "img_shengji_star" : "img_shengji_star2");
        }

        Image_icon.sprite = UILoadSprite.inst.GetSprite("icon_info" + dataDto.data.ID);
        Text_money.text = shop.BaseCommodityPrice.ToFormatString();
        Text_speed.text = string.Format("{0}S", commodityData.makeTime);
        // The rate is a fraction, so 0.25 shows as +25%.
        Text_percent.text =
            string.Format("卡片加成：+{0}%", shop.CardCommodityPriceAdditionRate * 100f);
        if (commodityData.IsMax)
        {
            UtilsGameObject.SetActive(studyingFood, false);
            UtilsGameObject.SetActive(studyFood, false);
            UtilsGameObject.SetActive(studyMax, true);
        }
        else
        {
            UtilsGameObject.SetActive(studyingFood, false);
            UtilsGameObject.SetActive(studyFood, true);
            UtilsGameObject.SetActive(studyMax, false);
        }

        this.Text_studynum.text = (string)commodityData.UpgradeCost;
        this.Text_studyunnum.text = (string)commodityData.UpgradeCost;
        this.Text_nextprice.text = shop.BaseCommodityPriceNextLevel.ToFormatString();
    }

    public void DoUpgradeShop()
    {
        Shop shop = dataDto.shop;
        // This counts the steps left to fill the progress bar, and the bar's tween replays if this
        // purchase covers them. With 10 steps and 7 done, x10 triggers it and x1 does not.
        int num = dataDto.data.PowerStepLevelCount - dataDto.data.PowerStep;
        if (this.level >= num)
        {
            this.ProgressTween.DORestart(false);
        }

        shop.PlayEff();
        // Upgrade receives the target level, not the increment. InitDianpu then recalculates the
        // step and price against the new level before the text tweens replay.
        shop.Upgrade(shop.Level + level);
        InitDianpu();
        this.Tween_Level.DORestart(false);
        this.Tween_data.DORestart(false);
    }

    public void DoUpgradeCommodity()
    {
        dataDto.shop.UpgradeCommodity();
        InitCaipin();
    }

    public void DoJintiao()
    {
        Shop shop = this.dataDto.shop;
        shop.PlayEff();
        shop.FinishCommodityUpgradeByCoin();
        InitCaipin();
        InitDianpu();
    }

    public void UpLevel(int type)
    {
        // type comes from the button as 0 to 3. Any other value matches no case, which leaves
        // level and the sprites as they were while the texts below are still recomputed.
        switch ((Type)type)
        {
            case Type.x1:
                Image_x1.sprite = UILoadSprite.inst.GetSprite("btn_shengji_beishu_selected");
                Image_x10.sprite = UILoadSprite.inst.GetSprite("btn_shengji_beishu_unselected");
                Image_x50.sprite = UILoadSprite.inst.GetSprite("btn_shengji_beishu_unselected");
                Image_MAX.sprite = UILoadSprite.inst.GetSprite("btn_shengji_beishu_unselected");
                level = 1;
                _type = Type.x1;
                break;
            case Type.x10:
                Image_x1.sprite = UILoadSprite.inst.GetSprite("btn_shengji_beishu_unselected");
                Image_x10.sprite = UILoadSprite.inst.GetSprite("btn_shengji_beishu_selected");
                Image_x50.sprite = UILoadSprite.inst.GetSprite("btn_shengji_beishu_unselected");
                Image_MAX.sprite = UILoadSprite.inst.GetSprite("btn_shengji_beishu_unselected");
                level = 10;
                _type = Type.x10;
                break;
            case Type.x50:
                Image_x1.sprite = UILoadSprite.inst.GetSprite("btn_shengji_beishu_unselected");
                Image_x10.sprite = UILoadSprite.inst.GetSprite("btn_shengji_beishu_unselected");
                Image_x50.sprite = UILoadSprite.inst.GetSprite("btn_shengji_beishu_selected");
                Image_MAX.sprite = UILoadSprite.inst.GetSprite("btn_shengji_beishu_unselected");
                level = 50;
                _type = Type.x50;
                break;
            case Type.MAX:
                Image_x1.sprite = UILoadSprite.inst.GetSprite("btn_shengji_beishu_unselected");
                Image_x10.sprite = UILoadSprite.inst.GetSprite("btn_shengji_beishu_unselected");
                Image_x50.sprite = UILoadSprite.inst.GetSprite("btn_shengji_beishu_unselected");
                Image_MAX.sprite = UILoadSprite.inst.GetSprite("btn_shengji_beishu_selected");
                // Applies the same MAX rule as InitDianpu, including the fallback to 1.
                level = dataDto.shop.GetMaxUpgradeLevel() - dataDto.shop.Level;
                if (level <= 0)
                {
                    level = 1;
                }

                _type = Type.MAX;
                break;
        }

        this.Text_LevelAdd.text = "+" + level;
        this.moneyNum = dataDto.shop.GetUpgradePrice(this.dataDto.data.Level + level);
        this.Text_nextdata.text = dataDto.shop.GetLevelCommodityPrice(this.dataDto.data.Level + level).ToFormatString();
        this.Text_num.text = this.moneyNum.ToFormatString();
        this.Text_Unnum.text = this.moneyNum.ToFormatString();
    }

    /// <summary>
    /// Both methods just rebuild the panel from the current dataDto.
    /// </summary>
    public void LeftShop()
    {
        InitCaipin();
        InitDianpu();
    }

    public void RightShop()
    {
        InitCaipin();
        InitDianpu();
    }

    public void CaipinVideo()
    {
        GameEntry.Advertisement.PlayRewardVideo(OnCaipinVideoCallback);
    }

    private void OnCaipinVideoCallback(bool complete)
    {
        // The panel is refreshed only if the video completed and SpeedUpTime reports that it
        // applied.
        if (complete && dataDto.data.commodityData.SpeedUpTime())
        {
            InitCaipin();
        }
    }

    public void PlayUpgradeRewardVideo()
    {
        GameEntry.Advertisement.PlayRewardVideo(OnRewardVideoPlayFinished);
    }

    private void OnRewardVideoPlayFinished(bool completed)
    {
        if (!completed)
        {
            return;
        }

        // Only a completed video shortens the upgrade timer, and the panel picks up the new time
        // on the next OnUpdate.
        dataDto.shop.ReduceCommodityUpgradeTime();
    }

    public enum Type
    {
        x1,
        x10,
        x50,
        MAX,
    }

    public override void CloseUI()
    {
        // Setting IsTweening here makes later calls do nothing until the slide-out finishes. The
        // camera is restored at once, before the 0.5 s delay.
        if (!IsTweening)
        {
            dataDto.game.touchCamera.Restore();
            IsTweening = true;
            StartCoroutine(DelayClose());
        }
    }

    public struct UIInfoDto
    {
        public ShopGame game;
        public Shop shop;
        public ShopData data;
    }
}
