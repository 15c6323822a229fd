/*
 * Drives an upgrade panel for the MortgageManager passed in on open. OnOpen stores the
 * UIManagerDto and calls InitManager, which turns the chosen step type into a level count and
 * fills the current and next stats. UpLevel changes the step and refreshes the preview, and
 * DoUpgrade applies it and then rebuilds the panel. OnUpdate runs every frame, switching the
 * affordable and unaffordable buttons and the turbo button and countdown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;
using GameFramework.Resource;
using Restaurant;
using static Restaurant.Constant;
using DG.Tweening;
using GameFramework.Fsm;

public class UI_Manager : UI_ManagerComponent
{
    private static UI_Manager _inst;
    public static UI_Manager inst { get { return _inst; } }
    public UIManagerDto dataDto;
    /// <summary>
    /// 默认是1
    /// </summary>
    public Type _type;
    public int level;
    public Money moneyNum;
    public float _maxTime;
    /// <summary>
    /// Declaration order gives x1=0, x10=1, x50=2 and MAX=3, which are the ints UpLevel expects.
    /// </summary>
    public enum Type
    {
        x1,
        x10,
        x50,
        MAX
    }

    public struct UIManagerDto
    {
        public Restaurant.Game.MortgageManager manager;
        public Money money;
    }

    protected override void OnInit(object userData)
    {
        // Set before base.OnInit, so inst already points to this panel while the base initializes;
        // the panel initialized last wins.
        _inst = this;
        base.OnInit(userData);
        _maxTime = Restaurant.Constant.GameConfig.MortgageTurboTime.Ticks;
    }

    protected override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        // Unboxes userData, so anything other than a boxed UIManagerDto, null included, throws.
        dataDto = (UIManagerDto)userData;
        InitManager();
    }

    protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
        // Uses Money's >= operator. For example, money 500 against a cost of 400 shows
        // btn_upLevel, and money 300 shows btn_unUpLevel.
        if (dataDto.money >= moneyNum)
        {
            btn_upLevel.SetActive(true);
            btn_unUpLevel.SetActive(false);
        }
        else 
        {
            btn_upLevel.SetActive(false);
            btn_unUpLevel.SetActive(true);
        }

        // The countdown and the second sprite show both while turbo is running and while it is off
        // with time still left. The video button appears only when turbo is off and no time
        // remains.
        if (!dataDto.manager.turbo)
        {
            if (dataDto.manager.Data.turboLeftTime.TotalSeconds > 0)
            {
                btn_jingliVideo.SetActive(false);
                btn_unjingliVideo.SetActive(true);
                countdown.text = TimeSpanExtension.TimeFormat(dataDto.manager.Data.turboLeftTime);
                role.sprite = UILoadSprite.inst.GetSprite("img_jingli_feichuan2");
            }
            else
            {
                btn_jingliVideo.SetActive(true);
                btn_unjingliVideo.SetActive(false);
                role.sprite = UILoadSprite.inst.GetSprite("img_jingli_feichuan1");
            }
        }
        else 
        {
            btn_jingliVideo.SetActive(false);
            btn_unjingliVideo.SetActive(true);
            countdown.text = TimeSpanExtension.TimeFormat(dataDto.manager.Data.turboLeftTime);
            role.sprite = UILoadSprite.inst.GetSprite("img_jingli_feichuan2");
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void InitManager()
    {
        Text_Level.text = "Lv." + dataDto.manager.Level;
        Text_volumeNow.text = dataDto.manager.Capacity.ToFormatString();
        Text_moneyNow.text = dataDto.manager.Data.CollectTime + "S";
        Text_moveNow.text = dataDto.manager.Data.MoveTime + "S";
        // The float cast makes the division fractional: PowerStep 3 of PowerStepLevelCount 10
        // gives 0.3 rather than integer 0.
        Progress.value = (float)dataDto.manager.Data.PowerStep / dataDto.manager.Data.PowerStepLevelCount;
        Restaurant.Game.MortgageManagerData data = null;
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
                // The affordable maximum minus the current level is the gain. A maximum of 15 at
                // level 12 gives +3, while a maximum of 12 gives 0, which is raised to 1 so the
                // preview never shows +0.
                level = dataDto.manager.GetMoneyMaxUpgradeLevel(dataDto.money) - dataDto.manager.Level;
                if (level <= 0)
                {
                    level = 1;
                }
                break;
        }

        Text_LevelAdd.text = "+" + level;
        data = dataDto.manager.GetLevelAttribute(dataDto.manager.Level + level);
        moneyNum = dataDto.manager.GetUpgradeCost(dataDto.manager.Level + level);
        Text_volumeNext.text = data.Capacity.ToFormatString();
        Text_moneyNext.text = data.CollectTime + "S";
        Text_moveNext.text = data.MoveTime + "S";
        Text_num.text = moneyNum.ToFormatString();
        Text_Unnum.text = moneyNum.ToFormatString();
    }

    /// <summary>
    /// Highlights the chosen button, sets level and _type, then refreshes the same preview fields
    /// as InitManager. An int outside 0 to 3 matches no case and leaves level and _type unchanged.
    /// </summary>
    public void UpLevel(int type)
    {
        Restaurant.Game.MortgageManagerData data = null;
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
                level = dataDto.manager.GetMoneyMaxUpgradeLevel(dataDto.money) - dataDto.manager.Level;
                if (level <= 0)
                {
                    level = 1;
                }
                _type = Type.MAX;
                break;

        }
        Text_LevelAdd.text = "+" + level;
        data = dataDto.manager.GetLevelAttribute(dataDto.manager.Level + level);
        moneyNum = dataDto.manager.GetUpgradeCost(dataDto.manager.Level + level);
        Text_volumeNext.text = data.Capacity.ToFormatString();
        Text_moneyNext.text = data.CollectTime + "S";
        Text_moveNext.text = data.MoveTime + "S";
        Text_num.text = moneyNum.ToFormatString();
        Text_Unnum.text = moneyNum.ToFormatString();
    }

    /// <summary>
    /// 执行升级
    /// </summary>
    public void DoUpgrade()
    {
        Restaurant.Game.MortgageManager manager = dataDto.manager;
        // needValue is the number of levels left to fill the progress bar. With count 10 and step
        // 7 it is 3, so a +10 upgrade restarts ProgressTween while a +1 upgrade does not.
        int needValue = dataDto.manager.Data.PowerStepLevelCount - dataDto.manager.Data.PowerStep;
        if (level >= needValue)
        {
            ProgressTween.DORestart();
        }
        // Upgrades to the absolute level Level + level. InitManager then rereads the new level and
        // recomputes the step and cost.
        manager.Upgrade(manager.Level + level);
        InitManager();
    }

    public void JingliVideo()
    {
        GameEntry.Advertisement.PlayRewardVideo(RewardVideoCallback);
    }
    private void RewardVideoCallback(bool complete)
    {
        if (complete)
        {
            dataDto.manager.SetTurbo();
        }
    }

    public void Close()
    {
        CloseUI();
    }

    public override void CloseUI()
    {
        // UI_Main.inst.HideIcon(true) runs before the form closes; Close only forwards to this
        // method.
        UI_Main.inst.HideIcon(true);
        UI.CloseUIForm(UIForm);
    }
}
