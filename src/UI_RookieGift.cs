/*
 * Shows the rookie gift offer, with rewards from purchaser entry 1 scaled by a profit speed passed
 * on open, and grants it by purchase or after enough rewarded videos. A successful purchase, the
 * test method or reaching adtimes videos shows the reward popup. GetRookie then hands money and
 * coin to UI_Main with fly animations and closes the form.
 */
using GameFramework.DataTable;
using Restaurant;
using UnityEngine;
using UnityEngine.UI;

public class UI_RookieGift : UI_RookieGiftComponent
{
    enum Type
    {
        Rookie = 1
    }

    public struct UIRookieGiftDto
    {
        public Money _profitSpeed;
    }

    private static UI_RookieGift _inst;

    public static UI_RookieGift inst
    {
        get { return _inst; }
    }

    private IDataTable<DRPurchaser> dRPurchasers;

    public UIRookieGiftDto dataDto;

    private UnityGameFramework.Runtime.SettingComponent settingComponent;

    protected override void OnInit(object userData)
    {
        _inst = this;
        base.OnInit(userData);
        dRPurchasers = GameEntry.Purchaser.PurchasersTable;
        settingComponent = UnityGameFramework.Runtime.GameEntry.GetComponent<UnityGameFramework.Runtime.SettingComponent>();
    }

    protected override void OnOpen(object userData)
    {
        base.OnOpen(userData);

        // userData must be a boxed UIRookieGiftDto; null or any other type makes the unboxing
        // throw. InitRookie computes RookieMoney and RookieCoin, which every later reward text
        // uses.
        dataDto = (UIRookieGiftDto)userData;
        InitRookie();
        UtilsGameObject.SetActive(window, false);
    }

    protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
    }

    private Restaurant.Money RookieMoney;

    private Restaurant.Coin RookieCoin;

    private void InitRookie()
    {
        var currentCategory = GameEntry.Purchaser.GetPurchaser((int)Type.Rookie);
        save.text = currentCategory.preferential;
        UtilsGameObject.SetActive(ios, false);
        UtilsGameObject.SetActive(android, true);
        FreshenFree();
        // The money reward is the passed profit speed multiplied by the table's money factor,
        // fixed at the moment the form opens.
        RookieMoney = (dataDto._profitSpeed * currentCategory.money);
        RookieCoin = new Coin(currentCategory.adcoin);
        Text_RookieJintiao.text = $"X{RookieCoin}";
        Text_RookieMoney.text = $"X{RookieMoney.ToFormatString()}";
    }

    private void FreshenFree()
    {
        int free = settingComponent.GetInt("RookieGiftFreeTimes");
        for (int i = 0; i < Content.transform.childCount; i++)
        {
            // Child i is filled when i < free: with free = 2, children 0 and 1 use
            // img_shangdian_jindu2 and the rest keep img_shangdian_jindu.
            Content.transform.GetChild(i).GetComponent<Image>().sprite =
                UILoadSprite.inst.GetSprite(free - 1 >= i ? "img_shangdian_jindu2" : "img_shangdian_jindu");
        }
    }

    public override void CloseUI()
    {
        UI_Main.inst.HideIcon(true);
        UI.CloseUIForm(UIForm);
    }

    public void Close()
    {
        CloseUI();
    }

    public void BuyRookieGift()
    {
        GameEntry.UI.OpenUIForm("Assets/GameMain/UI/UI_Shadow/Resources/UI_Shadow.prefab", "DefaultGroup");
        GameEntry.Purchaser.BuyProduct((int)Type.Rookie,
            OnRookieCallback);
    }

    private void OnRookieCallback(PurchaserComponent.PurchaserResult rst)
    {
        int productId = rst.productId;
        Debug.LogFormat("[PurchaserCallback] productId:{0} result:{1}",
            productId, rst.success);

        // The shadow form opened by BuyRookieGift is closed on success and failure alike; the null
        // check covers the case where it is no longer open.
        UI_Shadow.inst?.Close();
        if (rst.success)
        {
            UtilsGameObject.SetActive(window, true);
            Text_rookiejintiao.text = $"X{RookieCoin}金条";
            Text_rookiemoney.text = $"{RookieMoney.ToFormatString()}";
        }
    }

    public void BuyRookieGiftTest()
    {
        UtilsGameObject.SetActive(window, true);
        Text_rookiejintiao.text = $"X{RookieCoin}金条";
        Text_rookiemoney.text = $"{RookieMoney.ToFormatString()}";
    }

    public void GetRookie()
    {
        UtilsGameObject.SetActive(window, false);
        float delay;
        MoneyAni(Text_rookiemoney.transform.parent, out delay);
        UI_Main.inst.DelayMoney(RookieMoney,
            1 / delay * Time.deltaTime);
        float delayjintiao;
        CoinAni(Text_rookiejintiao.transform.parent, out delayjintiao);
        UI_Main.inst.Delayjintiao(RookieCoin, 1 / delayjintiao * Time.deltaTime);
        // Writes RookieGiftFree, a different key from the RookieGiftFreeTimes counter read by
        // FreshenFree.
        settingComponent.SetBool("RookieGiftFree",true);
        CloseUI();
    }

    public void FreeRookie()
    {
        GameEntry.Advertisement.PlayRewardVideo(FreeRookieVideoCallback);
    }

    private void FreeRookieVideoCallback(bool complete)
    {
        if (complete)
        {
            int free = settingComponent.GetInt("RookieGiftFreeTimes");
            free++;
            // The popup opens on the completing video: with adtimes 3, the third finished video
            // makes free 3. The counter is saved either way.
            if (free >= GameEntry.Purchaser.GetPurchaser((int)Type.Rookie).adtimes)
            {
                UtilsGameObject.SetActive(window, true);
                Text_rookiejintiao.text = $"X{RookieCoin}金条";
                Text_rookiemoney.text = $"{RookieMoney.ToFormatString()}";
            }

            settingComponent.SetInt("RookieGiftFreeTimes", free);
            FreshenFree();
        }
    }

    public void CoinAni(Transform pos, out float delay)
    {
        delay = 0.025f;
        // Random.Range with int arguments excludes the upper bound, so 10 to 14 bars spawn; each
        // gets the current delay before it grows by 0.003, giving 0.025, 0.028 and so on.
        foreach (var item in UI_Main.inst.JintiaoUIPools.CreateItem(pos, Random.Range(10, 15)))
        {
            item.GetComponent<Animation_jintiao>().delaytime = delay;
            delay += 0.003f;
            item.GetComponent<Animation_jintiao>().Init();
        }
    }

    public void MoneyAni(Transform pos, out float delay)
    {
        delay = 0.025f;
        foreach (var item in UI_Main.inst.MoneyUIPools.CreateItem(pos.transform, 10))
        {
            // Here the step comes before assignment, so the ten items get 0.028 through 0.055 and
            // delay ends at 0.055.
            delay += 0.003f;
            item.GetComponent<Animation_money>().delaytime = delay;
            item.GetComponent<Animation_money>().Init();
        }
    }
}
