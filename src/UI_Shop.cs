/*
 * Drives the shop window. On init it hides the purchasable jintiao entries in Content, shows the
 * four free-by-video entries with their progress pips, and builds a name-to-value map for them. On
 * each open it prices the two money offers and the video money reward from the current game's
 * ProfitSpeed, and every frame it swaps the buy/nobuy and free-claim buttons. Handlers that open a
 * message panel clear canClose, and the matching confirm or close handler sets it again. Video and
 * purchase callbacks read fields stored before the request: FreePos, freecoin, freeType, type and
 * BuyCoin.
 */
using GameFramework;
using UnityEngine;
using GameFramework.DataTable;
using System;
using System.Collections.Generic;
using Restaurant;
using Restaurant.Game;

public class UI_Shop : UI_ShopComponent
{
    private static UI_Shop _inst;
    public static UI_Shop inst
    {
        get
        {
            return _inst;
        }
    }

    IDataTable<DRPurchaser> dRPurchasers;

    /// <summary>
    /// Money offer chosen in BuyMoney and read by GetMoney; before any BuyMoney call it holds 0,
    /// which matches no member, so GetMoney takes its default branch.
    /// </summary>
    private UI_Shop.Type type;
    /// <summary>
    /// Maps each FreeType name to its value so FreeCoin can turn a clicked entry's object name into
    /// a purchaser id, e.g. "jintiaoFree2" gives 6.
    /// </summary>
    Dictionary<string, int> FreeTypeDict = new Dictionary<string, int>();
    /// <summary>
    /// Cleared while a message panel (purchase result, money confirm, double reward) is open and
    /// set again when it is dismissed or its reward is collected.
    /// </summary>
    public bool canClose;

    /// <summary>
    /// Coin amount of the last successful purchase, set in PurchaserCallback and paid out by
    /// GetJintiao.
    /// </summary>
    int BuyCoin;
    private UnityGameFramework.Runtime.SettingComponent settingComponent;

    public List<Transform> list;

    protected override void OnInit(object userData)
    {
        _inst = this;
        base.OnInit(userData);
        settingComponent = UnityGameFramework.Runtime.GameEntry.GetComponent<UnityGameFramework.Runtime.SettingComponent>();
        // InitShop has to run after settingComponent is assigned, because FreshenFreeCoin reads
        // saved view counts from it.
        InitShop();
        // The keys are the enum names, which are also the child names under Content and the
        // settings keys for view counts.
        FreeTypeDict.Add(Enum.GetName(typeof(UI_Shop.FreeType), UI_Shop.FreeType.jintiaoFree1), (int)UI_Shop.FreeType.jintiaoFree1);
        FreeTypeDict.Add(Enum.GetName(typeof(UI_Shop.FreeType), UI_Shop.FreeType.jintiaoFree2), (int)UI_Shop.FreeType.jintiaoFree2);
        FreeTypeDict.Add(Enum.GetName(typeof(UI_Shop.FreeType), UI_Shop.FreeType.jintiaoFree3), (int)UI_Shop.FreeType.jintiaoFree3);
        FreeTypeDict.Add(Enum.GetName(typeof(UI_Shop.FreeType), UI_Shop.FreeType.jintiaoFree4), (int)UI_Shop.FreeType.jintiaoFree4);
    }

    private void InitShop()
    {
        dRPurchasers = GameEntry.Purchaser.PurchasersTable;

        // Only Type values below 100 (jintiao1 to jintiao6) name Content children here; those
        // entries are hidden, and the money offers at 101 and 102 are left as they are.
        foreach (int i in Enum.GetValues(typeof(UI_Shop.Type)))
        {
            if (i < 100)
            {
                UtilsGameObject.SetActive(Content.Find(Enum.GetName(typeof(UI_Shop.Type), i)), false);
            }
        }
        //金条免费领取
        foreach (int i in Enum.GetValues(typeof(FreeType)))
        {
            // The enum name serves as the child name and settings key, and its value serves as the
            // purchaser id.
            var type = Enum.GetName(typeof(UI_Shop.FreeType), i);
            UtilsGameObject.SetActive(Content.Find(type), true);
            // The label shows the purchaser's adcoin, so adcoin 20 gives "X20".
            Content.Find(type).Find("shop/num").GetComponent<UnityEngine.UI.Text>().text = string.Format("X{0}", GameEntry.Purchaser.GetPurchaser(i).adcoin);
            FreshenFreeCoin(type);
        }
        //现金购买
        UtilsGameObject.SetActive(freemoney_ios, false);
        // The Android buy button of the free money entry is shown and the iOS one hidden, whatever
        // the platform.
        UtilsGameObject.SetActive(freemoney_android, true);
    }
    //刷新免费领取
    void FreshenFreeCoin(string type)
    {
        // Saved count of completed videos for this entry; pip i gets the filled sprite when i <
        // index, so with index 2 and four pips the first two are filled and the last two are
        // empty.
        int index = settingComponent.GetInt(type);
        for (int i = 0; i < Content.Find(type).Find("shop/ScrollView/Viewport/Content").childCount; i++)
        {
            Content.Find(type).Find("shop/ScrollView/Viewport/Content").GetChild(i).GetComponent<UnityEngine.UI.Image>().sprite = UILoadSprite.inst.GetSprite(index - 1 >= i ? "img_shangdian_jindu2" : "img_shangdian_jindu");
        }
    }

    public ShopGame game;

    private UnityEngine.Transform FreePos;

    protected override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        // userData must be a ShopGame, or this cast throws.
        game = (ShopGame)userData;
        canClose = true;
        // Amounts scale with the profit speed of ShopGame.CurrentGame, not of the userData game; a
        // product of 0 falls back to shop_base_money.
        freemoney = ShopGame.CurrentGame.ProfitSpeed * SettingConstant.shop_freemoney;
        money1 = ShopGame.CurrentGame.ProfitSpeed * SettingConstant.shop_money1;
        money2 = ShopGame.CurrentGame.ProfitSpeed * SettingConstant.shop_money2;
        if (freemoney.Value == 0)
        {
            freemoney.Value = SettingConstant.shop_base_money;
        }
        if (money1.Value == 0)
        {
            money1.Value = SettingConstant.shop_base_money;
        }
        if (money2.Value == 0)
        {
            money2.Value = SettingConstant.shop_base_money;
        }

        Text_freemoney.text ="X"+  freemoney.ToFormatString();
        Text_money1.text = "X" + money1.ToFormatString();
        Text_money2.text = "X" + money2.ToFormatString();

    }

    protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
        // The countdown and the free-claim buttons are refreshed every frame from the shop
        // component's FreeCoin timer.
        countdown.text = GameEntry.Shop.FreeCoin.NextTime.TimeFormat(false);

        if (GameEntry.Shop.FreeCoin.ReachTime)
        {
            UtilsGameObject.SetActive(btn_getFree, true);
            UtilsGameObject.SetActive(btn_nogetFree, false);

        }
        else
        {
            UtilsGameObject.SetActive(btn_getFree, false);
            UtilsGameObject.SetActive(btn_nogetFree, true);
        }

        var playerData = GameEntry.playerData;

        // Each money offer's buy object is shown only while the player holds enough coin for its
        // jintiao price; otherwise its nobuy object replaces it.
        if (playerData.coin.IsEnough(SettingConstant.shop_buy_money1))
        {
            UtilsGameObject.SetActive(moneybuy1, true);
            UtilsGameObject.SetActive(moneynobuy1, false);

        }
        else
        {
            UtilsGameObject.SetActive(moneybuy1, false);
            UtilsGameObject.SetActive(moneynobuy1, true);
        }
        if (playerData.coin.IsEnough(SettingConstant.shop_buy_money2))
        {
            UtilsGameObject.SetActive(moneybuy2, true);
            UtilsGameObject.SetActive(moneynobuy2, false);
        }
        else
        {
            UtilsGameObject.SetActive(moneybuy2, false);
            UtilsGameObject.SetActive(moneynobuy2, true);
        }
    }
    //购买金条
    public void BuyJintiao(int type)
    {
        // Only values below 100, the jintiao products, go to the store; the money offer ids do
        // nothing here.
        if (type < 100)
        {
            // The shadow form covers the window until PurchaserCallback closes it.
            GameEntry.UI.OpenUIForm("Assets/GameMain/UI/UI_Shadow/Resources/UI_Shadow.prefab", "DefaultGroup");
            GameEntry.Purchaser.BuyProduct(type, PurchaserCallback);
        }
    }
    private void PurchaserCallback(PurchaserComponent.PurchaserResult rst)
    {
        UI_Shadow.inst?.Close();
        int productId = rst.productId;
        // The result panel stays open and closing is blocked until GetJintiao or CloseJintiao
        // dismisses it.
        canClose = false;
        UtilsGameObject.SetActive(messageJintiao, true);
        if (rst.success)
        {
            UtilsGameObject.SetActive(success, true);
            UtilsGameObject.SetActive(fail, false);
            // The amount is kept for GetJintiao to pay out; a failed purchase leaves BuyCoin at
            // its earlier value.
            BuyCoin = GameEntry.Purchaser.GetPurchaser(productId).coin;
            message_Jintiao.text = string.Format("X{0}", BuyCoin);
        }
        else
        {
            UtilsGameObject.SetActive(success, false);
            UtilsGameObject.SetActive(fail, true);
        }

        Debug.LogFormat("[PurchaserCallback] productId:{0} result:{1}", productId, rst.success);
    }
    //购买现金
    public void BuyMoney(int _type)
    {
        // Only fills the confirmation panel and records the choice, since the coin is deducted
        // later in GetMoney; any other value leaves type unchanged but still opens the panel.
        switch ((Type)_type)
        {
            case Type.money1:
                message_Money_jintiao.text = SettingConstant.shop_buy_money1.ToString();
                message_Money_money.text = money1.ToFormatString() + "?";

                type = Type.money1;
                break;
            case Type.money2:
                message_Money_jintiao.text = SettingConstant.shop_buy_money2.ToString();
                message_Money_money.text = money2.ToFormatString() + "?";
                type = Type.money2;
                break;
            default: break;
        }
        canClose = false;
        UtilsGameObject.SetActive(messageMoney, true);
    }
    //免费领取金条
    public void GetFreeJintiao()
    {
        float delay;
        CoinAni(messageDouble.transform,out delay);
        // The step passed on is 1/delay*deltaTime: with 12 items delay ends at 0.061, so on a
        // 0.016 s frame it is about 0.26.
        UI_Main.inst.Delayjintiao(new Coin(4),1/ delay*Time.deltaTime);
        canClose = true;
        // Passes 1 and credits 4, where the video path in RewardVideoCallback passes 2 and credits
        // 8.
        GameEntry.Shop.FetchFreeCoin(1);
        UtilsGameObject.SetActive(btn_getFree.gameObject, false);
        UtilsGameObject.SetActive(btn_nogetFree, true);
        UtilsGameObject.SetActive(messageDouble, false);
    }
    public void CloseJintiao()
    {
        canClose = true;
        UtilsGameObject.SetActive(messageJintiao, false);
    }
    public void CloseMoney()
    {
        canClose = true;
        UtilsGameObject.SetActive(messageMoney, false);
    }
    public void GetJintiao()
    {
        canClose = true;
        float delay;
        // Pays out the BuyCoin stored by the last successful PurchaserCallback, with the animation
        // starting at the success panel's icon.
        CoinAni(success.transform.Find("icon"),out delay);
        UI_Main.inst.Delayjintiao(new Coin(BuyCoin), 1 / delay * Time.deltaTime);
        UtilsGameObject.SetActive(messageJintiao, false);
    }
    public void OpenDoubleJintiao()
    {
        canClose = false;
        UtilsGameObject.SetActive(messageDouble, true);
    }
    public void GetMoney()
    {
        // Stays null if type holds neither money offer, and then no coin is deducted.
        Money moneys=null;
        switch (type)
        {
            case Type.money1:
                moneys = money1;

                // The jintiao price is deducted here, on confirmation; the IsEnough check in
                // OnUpdate only decides which button shows.
                GameEntry.playerData.coin.Minus(SettingConstant.shop_buy_money1);
                break;
            case Type.money2:
                moneys = money2;

                GameEntry.playerData.coin.Minus(SettingConstant.shop_buy_money2);
                break;
            default: break;
        }
        float delay;
        MoneyAni(messageMoney.transform, out delay);
        canClose = true;
        UI_Main.inst.DelayMoney(moneys, 1 / delay * Time.deltaTime, null);
        UtilsGameObject.SetActive(messageMoney, false);
        //购买成功
    }

    private void RewardVideoCallback(bool complete)
    {
        // An incomplete video leaves the double panel open and canClose false.
        if (complete)
        {

            float delay;
            CoinAni(messageDouble.transform, out delay);
            UI_Main.inst.Delayjintiao(new Coin(8), 1 / delay * Time.deltaTime);
            canClose = true;
            GameEntry.Shop.FetchFreeCoin(2);
            UtilsGameObject.SetActive(btn_getFree.gameObject, false);
            UtilsGameObject.SetActive(btn_nogetFree, true);
            UtilsGameObject.SetActive(messageDouble, false);
        }
    }
    public void DoubleVideo()
    {
        GameEntry.Advertisement.PlayRewardVideo(RewardVideoCallback);
    }

    /// <summary>
    /// 免费现金获取
    /// </summary>
    public void FreeXianjin(Transform pos)
    {
        // FreePos lets the callback animate from the clicked entry; the amount paid is freemoney
        // as priced in the last OnOpen.
        FreePos = pos;
        GameEntry.Advertisement.PlayRewardVideo(FreeXianjinVideoCallback);
    }

    private void FreeXianjinVideoCallback(bool complete)
    {
        if (complete)
        {
            float delay;
            MoneyAni(FreePos.transform, out delay);
            UI_Main.inst.DelayMoney(freemoney, 1 / delay * Time.deltaTime, null);
        }
    }
    /// <summary>
    /// Prepared in FreeCoin before the video plays, and paid only on the view that completes the
    /// cycle.
    /// </summary>
    private Coin freecoin;
    /// <summary>
    /// Computed in OnOpen from profit speed and paid by GetMoney and FreeXianjinVideoCallback.
    /// </summary>
    private Money freemoney;
    private Money money1;
    private Money money2;
    /// <summary>
    /// 免费金条获取
    /// </summary>
    public void FreeCoin(Transform pos)
    {
        FreePos = pos;
        // pos.name must be one of the FreeType names, or the dictionary indexer throws
        // KeyNotFoundException.
        freecoin = new Coin(GameEntry.Purchaser.GetPurchaser(FreeTypeDict[pos.name]).adcoin);
        // FreePos is also written by FreeXianjin, so each callback uses the entry clicked last.
        freeType = (UI_Shop.FreeType)FreeTypeDict[pos.name];
        GameEntry.Advertisement.PlayRewardVideo(FreeCoinVideoCallback);
    }

    UI_Shop.FreeType freeType;

    private void FreeCoinVideoCallback(bool complete)
    {
        if (complete)
        {
            var str = Enum.GetName(typeof(UI_Shop.FreeType), freeType);
            int index = settingComponent.GetInt(str);
            index++;
            // Each completed video adds one to the saved count, and reaching adtimes pays freecoin
            // and stores 0: with adtimes 3 the views store 1, then 2, and the third pays.
            if (index >= GameEntry.Purchaser.GetPurchaser((int)freeType).adtimes)
            {

                settingComponent.SetInt(str, 0);
                float delay;
                CoinAni(FreePos.transform, out delay);
                UI_Main.inst.Delayjintiao(freecoin, 1 / delay * Time.deltaTime);
            }
            else
            {
                settingComponent.SetInt(str, index);
            }
            // The pips are redrawn after every completed view, paid or not.
            FreshenFreeCoin(str);
        }
    }

    public void CoinAni(Transform pos,out float delay)
    {
        // Spawns 10 to 14 items, since the int overload of Random.Range excludes its upper bound.
        var list = UI_Main.inst.JintiaoUIPools.CreateItem(pos, UnityEngine.Random.Range(10, 15));
        // Item k gets 0.025 + 0.003k, and the returned delay is one step past the last: 12 items
        // give 0.058 for the last and 0.061 returned.
        delay = 0.025f;
        foreach (var item in list)
        {
            item.GetComponent<Animation_jintiao>().delaytime = delay;
            delay += 0.003f;
            item.GetComponent<Animation_jintiao>().Init();
        }
    }
    public void MoneyAni(Transform pos,out float delay)
    {
        // Always 10 items, and delay grows before it is assigned, so the items get 0.028 to 0.055
        // and 0.055 is returned.
        var list = UI_Main.inst.MoneyUIPools.CreateItem(pos.transform, 10);
        delay = 0.025f;
        foreach (var item in list)
        {
            delay += 0.003f;
            item.GetComponent<Animation_money>().delaytime = delay;
            item.GetComponent<Animation_money>().Init();
        }
    }
    public override void CloseUI()
    {
        UI_Main.inst.OpenDaoyu();
    }

    /// <summary>
    /// The values are the purchaser ids of the free entries, and the names are the Content child
    /// names and the settings keys.
    /// </summary>
    private enum FreeType
    {
        jintiaoFree1 = 5,
        jintiaoFree2 = 6,
        jintiaoFree3 = 7,
        jintiaoFree4 = 8,
    }

    /// <summary>
    /// Values under 100 are store product ids passed to BuyProduct; 101 and 102 select the two
    /// money offers and are never sent to the store.
    /// </summary>
    private enum Type
    {
        jintiao1 = 5,
        jintiao2 = 6,
        jintiao3 = 7,
        jintiao4 = 8,
        jintiao5 = 9,
        jintiao6 = 10,

        money1 = 101,
        money2 = 102,
    }
}
