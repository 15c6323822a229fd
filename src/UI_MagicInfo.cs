/*
 * Info panel for one magic store keeper. OnInit creates two camera prefabs whose RenderTextures
 * feed the panel's RawImages. OnOpen receives a UIMagicInfoDto, starts the model spin for its id
 * and fills the texts. Upgrade spends through ShopGame, plays the effect, refreshes UI_Magic and
 * redraws, and the level-up button shown depends on reputation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using Restaurant.Game;

public class UI_MagicInfo : UI_MagicInfoComponent
{
    public static UI_MagicInfo inst { get { return _inst; } }
    private static UI_MagicInfo _inst;

    public UIMagicInfoDto dto;

    public UIDianzhang uIDianzhang;
    public UIlihua uIlihua;
    IEnumerator InitDianzhang()
    {
        var tmpObj = Instantiate(Resources.Load("DianzhangCamera", typeof(GameObject))) as GameObject;
        uIDianzhang = tmpObj.GetComponent<UIDianzhang>();
        uIDianzhang.Init(RawImage);

        yield return new WaitForFixedUpdate();
    }
    IEnumerator InitLihua()
    {
        var tmpObj = Instantiate(Resources.Load("LihuaCamera", typeof(GameObject))) as GameObject;
        uIlihua = tmpObj.GetComponent<UIlihua>();
        uIlihua.Init(lihua);


        yield return new WaitForFixedUpdate();
    }
    protected override void OnInit(object userData)
    {
        _inst = this;
        base.OnInit(userData);

        // Each coroutine instantiates its camera before its first yield, so both fields are
        // assigned by the time OnInit returns.
        StartCoroutine(InitDianzhang());
        StartCoroutine(InitLihua());
    }


    protected override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        dto = (UIMagicInfoDto)userData;

        // The null-conditional skips the model when the camera was not created.
        uIDianzhang?.OnPlay(dto.magic.Id);

        Init();

    }
    protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);

    }

    void Init()
    {

        Text_now.text = "X" + dto.magic.Addition;
        Text_next.text = "X" + dto.magic.NextLevelAddition;

        Text_infoName.text = dto.magic.Name;
        Text_infoShouyi.text = "X" + dto.magic.Addition;
        Icon_info.sprite = UILoadSprite.inst.GetSprite("icon_info" + dto.magic.Id);
        Text_food.text = dto.magic.FavoriteCommodity.Name;
        Text_zuiaishoyi.text = "收益 x" + dto.magic.CommodityAddition;

        // Exactly one of the two buttons is shown. For example, with reputation 500 and cost 500
        // the active one is btn_LevelUp, and with 499 it is btn_UnLevelUp, each labelled with the
        // cost.
        if (dto.game.islandData.Reputation >= dto.magic.UpgradeCost)
        {
            UtilsGameObject.SetActive(btn_LevelUp, true);
            UtilsGameObject.SetActive(btn_UnLevelUp, false);
            Text_LevelUpNum.text = dto.magic.UpgradeCost.ToString();
        }
        else
        {
            UtilsGameObject.SetActive(btn_LevelUp, false);
            UtilsGameObject.SetActive(btn_UnLevelUp, true);
            Text_UnLevelUpNum.text = dto.magic.UpgradeCost.ToString();
        }
    }

    public void Upgrade()
    {

        dto.game.UpgradeMagicStoreKeeper(dto.magic.Id);
        uIlihua.PlayEff();

        UI_Magic.inst.DouziFreshen();
        UI_Magic.inst.InitMagic();

        Init();

    }

    public void Close()
    {
         UI.CloseUIForm(UIForm);
    }

    public override void CloseUI()
    {
        UI.CloseUIForm(UIForm);
        // Unlike Close, this also calls UI_Main.inst.OpenDaoyu after closing.
        UI_Main.inst.OpenDaoyu();
    }

    public struct UIMagicInfoDto
    {
        public MagicStoreKeeperData magic;
        public GameObject go;
        internal ShopGame game;
    }
}
