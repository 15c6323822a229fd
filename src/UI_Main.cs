/*
 * Drives the main game screen: it tracks which bottom tab is open, swaps the matching form in and
 * out, and keeps the money, gold-bar and profit-speed texts in step with the game. OnInit casts
 * its user data to UIMainDto, subscribes to currency and game events, starts one-second polling
 * coroutines that toggle badge markers, and sets up item pools and rolling counters. The tab
 * methods share uIType and CheckBtn: each switch closes the old tab, animates the icons and slides
 * the shadow, and CheckBtn turns back on only when that slide ends. OnUpdate shows the promotion
 * state and runs the timer that brings in the random-award balloon.
 */
using DG.Tweening;
using GameFramework;
using GameFramework.Event;
using GameFramework.Resource;
using GameFramework.Sound;
using TalteNor.Components;
using Newtonsoft.Json;
using Restaurant;
using Restaurant.Game;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;
using static Restaurant.Game.ShopGame;

public class UI_Main : UI_MainComponent, IGameMainUI
{
    /// <summary>
    /// Payload handed to OnInit as userData; OnInit unboxes it directly, so opening this form with
    /// any other userData throws an InvalidCastException.
    /// </summary>
    public struct UIMainDto
    {
        public ShopGame game;
        public IslandData islandData;
    }

    /// <summary>
    /// Set at the start of OnInit so other forms can reach the main screen through inst.
    /// </summary>
    private static UI_Main _inst;
    public static UI_Main inst => _inst;

    /// <summary>
    /// Local x positions of the five bottom buttons in the order main, task, card, shop, magic;
    /// MoveShadow indexes it with the UIType number of the target tab.
    /// </summary>
    private float[] shadowTs;
    /// <summary>
    /// Tab that is open now; the Open methods read it as the old tab before they overwrite it.
    /// </summary>
    private UIType uIType;
    private List<Transform> icons;
    private UIMainDto dto;

    public IslandData islandData;
    private Sequence moneySequence;
    private Sequence jintiaoSequence;

    private UIBubble uIBubble;
    public UIShining uIShining;

    private SettingComponent settingComponent = UnityGameFramework.Runtime.GameEntry.GetComponent<SettingComponent>();

    public UIType CurrentTab { get => uIType; }

    private RollingMoney m_RollingMoney;
    private RollingMoney m_RollingSpeed;
    public Transform qiqiu;

    /// <summary>
    /// True while a random award is being claimed; it pauses the award timer and stops HideIcon and
    /// HideMainIcon from showing the balloon again.
    /// </summary>
    public bool isOpenAward;
    /// <summary>
    /// Award timer runs only while this is true; OnUpdate clears it when the balloon appears.
    /// </summary>
    public bool isCD;
    /// <summary>
    /// Seconds built up toward Constant.GameConfig.AwardTime; reset to 0 when the balloon is shown.
    /// </summary>
    public float awardCD;

    /// <summary>
    /// Polls once a second for the card badge: lit if the free treasure box is ready, any card can
    /// be upgraded, or the stored "FreeBox" count is above zero.
    /// </summary>
    private IEnumerator CardCanUpgrade()
    {
        while (true)
        {
            if (GameEntry.Shop.FreeTreasureBox.ReachTime||
                UnityGameFramework.Runtime.GameEntry.GetComponent<CardComponent>().CardCanUpgrade()|| settingComponent.GetInt("FreeBox")>0)
            {
                UtilsGameObject.SetActive(card_msg, true);
            }
            else
            {
                UtilsGameObject.SetActive(card_msg, false);
            }
            yield return new WaitForSeconds(1);
        }

    }
    /// <summary>
    /// Polls once a second and lights the task badge when the achievement component reports a
    /// finished task for the current island id.
    /// </summary>
    private IEnumerator TaskCanComplete()
    {
        while (true)
        {
            UtilsGameObject.SetActive(task_msg, UnityGameFramework.Runtime.GameEntry.GetComponent<AchievementComponent>().TaskCanComplete(islandData.islandId));
            yield return new WaitForSeconds(1);
        }
    }

    private IEnumerator MagicCanUpgrade()
    {
        while (true)
        {
            UtilsGameObject.SetActive(magic_msg, GameEntry.MagicStoreKeeper.MagicCanUpgrade(dto.game));
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Lights the slow marker while the mortgage collect speed is below the product speed, checked
    /// once a second.
    /// </summary>
    private IEnumerator ManagerCanUpgrade()
    {
        while (true)
        {
            UtilsGameObject.SetActive(slow, dto.game.MortgageCollectSpeed < dto.game.ProductSpeed);
            yield return new WaitForSeconds(1);
        }
    }

    private IEnumerator FreeShop()
    {
        while (true)
        {
            UtilsGameObject.SetActive(shop_msg, GameEntry.Shop.FreeCoin.ReachTime);
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Runs every second through InvokeRepeating from Start; the scale animation, raw image and
    /// bubble state follow whether the manager's turbo time is still positive.
    /// </summary>
    private void SpuerManager()
    {
        // Does nothing until the game has a manager object, so the calls below never touch a
        // missing Manager.
        if (!dto.game.Manager)
        {
            return;
        }
        var managerData = dto.game.Manager.Data;
        var chaojiRemainSeconds = managerData.turboLeftTime;
        if (chaojiRemainSeconds.TotalSeconds > 0)
        {
            chaojijingjiren.GetComponent<Animation_scale>().isOn = true;
            UtilsGameObject.SetActive(JinglirenRawImage, true);
            uIBubble.SetActiveJingliren();
        }
        else
        {
            chaojijingjiren.GetComponent<Animation_scale>().isOn = false;
            UtilsGameObject.SetActive(JinglirenRawImage, false);
            uIBubble.SetIdleJingliren();
        }
    }

    public void OnProfitSpeedClick()
    {
    }

    /// <summary>
    /// Instantiates the bubble camera prefab and points it at the two raw images; the code before
    /// the yield runs inside StartCoroutine, so uIBubble is set before OnInit returns and can be
    /// used by SpuerManager and OnUpdate.
    /// </summary>
    private IEnumerator InitBubble()
    {
        GameObject bubbleCameraPrefab = (GameObject)Instantiate(Resources.Load("BubbleCamera", typeof(GameObject)));
        uIBubble = bubbleCameraPrefab.GetComponent<UIBubble>();
        uIBubble.Init(JinglirenRawImage.GetComponent<RawImage>(), SpeedRawImage.GetComponent<RawImage>());
        yield return new WaitForFixedUpdate();
    }

    private IEnumerator InitShining()
    {
        GameObject shining = (GameObject)Instantiate(Resources.Load("ShiningCamera", typeof(GameObject)));
        uIShining = shining.GetComponent<UIShining>();
        uIShining.Init(ani.GetComponent<RawImage>());
        yield return new WaitForFixedUpdate();
    }
    // Start is called before the first frame update
    void Start()
    {
        // Starts the manager check at once and repeats it every 1 second, calling the method by
        // its string name.
        InvokeRepeating("SpuerManager",0,1);
    }

    /// <summary>
    /// Slides the balloon to world x 100 over 3 seconds at constant speed; QiqiuBack slides it back
    /// to x 43.83 the same way.
    /// </summary>
    public void QiqiuGo()
    {
        qiqiu.DOMoveX(100, 3).SetEase(Ease.Linear);
    }
    public void QiqiuBack()
    {
        qiqiu.DOMoveX(43.83f, 3).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Sets up the screen once; the polling coroutines, event subscriptions and pools created here
    /// last for the life of this component.
    /// </summary>
    protected override void OnInit(object userData)
    {
        _inst = this;
        base.OnInit(userData);
        dto = (UIMainDto)userData;
        var game = dto.game;
        StartCoroutine(CardCanUpgrade());
        StartCoroutine(TaskCanComplete());
        StartCoroutine(MagicCanUpgrade());
        StartCoroutine(ManagerCanUpgrade());
        StartCoroutine(FreeShop());
        StartCoroutine(InitBubble());

        // Looks the balloon up by scene object name, so an object called "welcome_feichuan" has to
        // exist when the form is initialised.
        qiqiu = GameObject.Find("welcome_feichuan").transform;

        islandData = dto.islandData;
        // Island money changes feed the rolling counter, gold-bar changes feed the tweened
        // counter, and game events carry profit-speed updates.
        islandData.money.onValueChanged += Money_onValueChanged;
        dto.game.Coin.onValueChanged += Coin_onValueChanged;
        game.eventListener += Game_eventListener;

        // Each pool gets its container, an idle parent and its item template; OpenRandomAward and
        // DelayAnimationDouzi draw items from the money and magic pools.
        JintiaoUIPools.InitPools(JintiaoPools, JintiaoIdle, Jintiaoitems);
        MoneyUIPools.InitPools(MoneyPools, MoneyIdle, Moneyitems);
        MagicUIPools.InitPools(MagicPools, MagicIdle, Magicitems);
        BoxUIPools.InitPools(BoxPools, BoxIdle, Boxitems);

        m_RollingMoney = Text_money.GetComponent<RollingMoney>();
        // The rolling counters only produce formatted strings; these delegates write them out, and
        // the speed text adds "/s", so a value shown as "1.2K" appears as "1.2K/s".
        m_RollingMoney.SetShowDelegate((string txt) =>
        {
            Text_money.text = txt;
        });
        m_RollingSpeed = Text_speed.GetComponent<RollingMoney>();
        m_RollingSpeed.SetShowDelegate((string txt) =>
        {
            Text_speed.text = string.Format("{0}/s", txt);
        });

        // Reads the button positions once, before MainCanvasHelper may shift Bottom, so the values
        // are local x offsets within Bottom.
        shadowTs = new float[] { Bottom.transform.Find("btn_daoyu").localPosition.x,
                Bottom.transform.Find("btn_task").localPosition.x,
                Bottom.transform.Find("btn_card").localPosition.x,
                Bottom.transform.Find("btn_shop").localPosition.x,
                Bottom.transform.Find("btn_magic").localPosition.x };
        // Starts the award timer armed and with no award open.
        isCD = true;
        isOpenAward = false;
        InitShadow();
        MainCanvasHelper();

        // Autokill is turned off so the sequences stay usable after their tweens finish;
        // UpdateCoin appends to moneySequence.
        moneySequence = DOTween.Sequence();
        moneySequence.SetAutoKill(false);
        jintiaoSequence = DOTween.Sequence();
        jintiaoSequence.SetAutoKill(false);

        SoundComponent soundComponent = UnityGameFramework.Runtime.GameEntry.GetComponent<SoundComponent>();
        SettingComponent settingComponent = UnityGameFramework.Runtime.GameEntry.GetComponent<SettingComponent>();

        GameFramework.Sound.ISoundGroup musicSoundGroup = soundComponent.GetSoundGroup("BackgroundMusic");
        GameFramework.Sound.ISoundGroup soundSoundGroup = soundComponent.GetSoundGroup("Sound");

        // The stored "Music" and "Sound" flags are assigned directly as each group's mute state.
        musicSoundGroup.Mute = settingComponent.GetBool("Music");
        soundSoundGroup.Mute = settingComponent.GetBool("Sound");
    }
    
    /// <summary>
    /// Handles only ProfitSpeedChanged; every other game event id is ignored.
    /// </summary>
    private void Game_eventListener(object sender, ShopGameEventArgs evt)
    {
        switch (evt.EventId)
        {
            case ShopGameEventId.ProfitSpeedChanged:
                var speedEvt = (ShopGameEventProfitSpeedChanged)evt;
                UpdateProfitSpeed(speedEvt.ProfitSpeed);

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// When the canvas helper reports a changed layout, the bottom bar moves up 50 units (x and z
    /// set to 0) and the first two shadow children grow 50 units taller so they still reach the
    /// bar.
    /// </summary>
    private void MainCanvasHelper()
    {
        if (GetComponent<CanvasHelper>().isChange)
        {
            Bottom.transform.localPosition = new Vector3(0, Bottom.transform.localPosition.y + 50, 0);
            Vector2 bottomShadow0_sizeDelta = shadow.GetChild(0).GetComponent<RectTransform>().sizeDelta;
            bottomShadow0_sizeDelta.y = bottomShadow0_sizeDelta.y + 50;
            shadow.GetChild(0).GetComponent<RectTransform>().sizeDelta = bottomShadow0_sizeDelta;
            Vector2 bottomShadow2_sizeDelta = shadow.GetChild(1).GetComponent<RectTransform>().sizeDelta;
            bottomShadow2_sizeDelta.y = bottomShadow2_sizeDelta.y + 50;
            shadow.GetChild(1).GetComponent<RectTransform>().sizeDelta = bottomShadow2_sizeDelta;
        }
    }

    private void Coin_onValueChanged(object sender, Coin.CurrencyEventArgs e)
    {
        UpdateCoin((Coin)sender);
    }
    private void Money_onValueChanged(object sender, Money.CurrencyEventArgs e)
    {
        UpdateMoney((Money)sender);
    }

    /// <summary>
    /// Writes the counters straight to their texts with no animation and seeds oldJintiao, so the
    /// first coin tween starts from the shown value and not from 0.
    /// </summary>
    protected override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        
        uIType = UIType.UI_Main;
        // Turns tab buttons on, since a switch in progress may have left CheckBtn false.
        CheckBtn = true;
        Text_money.text = dto.islandData.money.ToFormatString();
        Text_jintiao.text = dto.game.Coin.ToString();
        oldJintiao = dto.game.Coin.Value;
        Text_speed.text = string.Format("{0}/s", dto.game.ProfitSpeed.ToFormatString());
    }

    protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
        // Promotion display is on only while the main screen is on top and promotion time is left;
        // otherwise the double-speed marker, countdown and animation are all turned off.
        if (UIManager.MainTop())// 增益状态
        {
            if (dto.game.PromotionLeftTime.Ticks > 0L)
            {
                UtilsGameObject.SetActive(chuxiao_qcountdown, true);
                chuxiao_countdown_num.text = dto.game.PromotionLeftTime.TimeFormat();
                UtilsGameObject.SetActive(speedx2, true);
                uIBubble.SetActiveCuxiao();
                quanchangchuxiao.GetComponent<Animation_scale>().isOn = true;
            }
            else
            {
                UtilsGameObject.SetActive(speedx2, false);
                uIBubble.SetIdleCuxiao();
                UtilsGameObject.SetActive(chuxiao_qcountdown, false);
                quanchangchuxiao.GetComponent<Animation_scale>().isOn = false;

            }
        }
        else
        {
            UtilsGameObject.SetActive(speedx2, false);
            uIBubble.SetIdleCuxiao();
            UtilsGameObject.SetActive(chuxiao_qcountdown, false);
            quanchangchuxiao.GetComponent<Animation_scale>().isOn = false;
        }

        //随机奖励
        if (UIManager.MainTop() && isCD && !isOpenAward)
        {
            awardCD += Time.deltaTime;
        }
        // Once the time passes AwardTime the timer is disarmed and reset, and the balloon flies in
        // with its animation restarted; it stays disarmed until isCD is set true again.
        if (awardCD > Constant.GameConfig.AwardTime)
        {
            isCD = false;
            awardCD = 0;
            UtilsGameObject.SetActive(RandomAward, true);
            QiqiuGo();
            RandomAward.GetComponent<Animation_Random>().OnRestart();
        }
    }
    //增加金钱
    public void OpenAddMoney()
    {
        //卡牌点击整个页面关闭
        if (UI_Info.inst != null && UI_Info.inst.Available)
        {
            // Closing the card info form also brings back the left and bottom bars that opening it
            // hid.
            HideIcon(true);
            UI.CloseUIForm(UI_Info.inst.UIForm);
        }

        if (uIType != UIType.UI_Shop)
        {
            if (uIType != UIType.UI_Main)
            {
                CloseUI();
            }

            UI.OpenUIForm("Assets/GameMain/UI/UI_Shop/Resources/UI_Shop.prefab", "UIGroup");
            HideMainIcon(false);
            // ChangeIcon must run before uIType is overwritten, because it reads the old tab to
            // shrink that icon.
            ChangeIcon((int)UIType.UI_Shop, (int)uIType);
            MoveShadow((int)UIType.UI_Shop);
            uIType = UIType.UI_Shop;
        }
    }
    //增加金条
    public void OpenAddJintiao()
    {
        //卡牌点击整个页面关闭
        if (UI_Info.inst != null && UI_Info.inst.Available)
        {
            HideIcon(true);
            UI.CloseUIForm(UI_Info.inst.UIForm);
        }
        if (uIType != UIType.UI_Shop)
        {
            if (uIType != UIType.UI_Main)
            {
                CloseUI();
            }

            UI.OpenUIForm("Assets/GameMain/UI/UI_Shop/Resources/UI_Shop.prefab", "UIGroup");
            HideMainIcon(false);
            ChangeIcon((int)UIType.UI_Shop, (int)uIType);
            MoveShadow((int)UIType.UI_Shop);
            uIType = UIType.UI_Shop;
        }
    }
    //设置
    public void OpenSetting()
    {
        GameEntry.UI.OpenUIForm("Assets/GameMain/UI/UI_Setting/Resources/UI_Setting.prefab", "DefaultGroup");
    }
    //全场促销
    public void OpenQuanchangchuxiao()
    {
        // Hides the side and bottom bars before the promotion form opens over the screen.
        HideIcon(false);
        GameEntry.UI.OpenUIForm("Assets/GameMain/UI/UI_Cuxiao/Resources/UI_Cuxiao.prefab", "UIGroup", new UI_Cuxiao.UICuxiaoDto
        {
            _game = dto.game
        });
    }

    public void OpenChaojijingjiren()
    {
        HideIcon(false);
        GameEntry.UI.OpenUIForm("Assets/GameMain/UI/UI_Manager/Resources/UI_Manager.prefab", "UIGroup", new UI_Manager.UIManagerDto
        {
            manager = dto.game.Manager,
            money = dto.game.Money
        });
    }

    //底部
    public bool CheckBtn;

    //导娱
    public void OpenDaoyu()
    {
        // Returns to the main island view; an open shop can block the switch through its canClose
        // flag.
        if (uIType != UIType.UI_Main && CheckBtn)
        {
            if (uIType == UIType.UI_Shop && !UI_Shop.inst.canClose)
            {
                return;
            }
            CheckBtn = false;
            // Shows the main-screen extras again; the balloon stays hidden if an award is being
            // claimed.
            HideMainIcon(true);
            CloseUI();

            ChangeIcon((int)UIType.UI_Main, (int)uIType);
            MoveShadow((int)UIType.UI_Main);
            uIType = UIType.UI_Main;
        }
    }
    //任务
    public void OpenTask()
    {
        // Each tab opener follows one order: check the debounce and shop lock, clear CheckBtn,
        // close the previous tab unless it is main, open the new form, hide the main extras,
        // animate icons, slide the shadow, then record the new tab.
        if (uIType != UIType.UI_Task && CheckBtn)
        {
            if (uIType == UIType.UI_Shop && !UI_Shop.inst.canClose)
            {
                return;
            }
            CheckBtn = false;
            if (uIType != UIType.UI_Main)
            {
                CloseUI();
            }
            UI.OpenUIForm("Assets/GameMain/UI/UI_Task/Resources/UI_Task.prefab", "UIGroup");
            HideMainIcon(false);
            ChangeIcon((int)UIType.UI_Task, (int)uIType);
            MoveShadow((int)UIType.UI_Task);
            uIType = UIType.UI_Task;
        }
    }
    //卡牌
    public void OpenCard()
    {
        if (uIType != UIType.UI_Card && CheckBtn)
        {
            if (uIType == UIType.UI_Shop && !UI_Shop.inst.canClose)
            {
                return;
            }
            CheckBtn = false;
            if (uIType != UIType.UI_Main)
            {
                CloseUI();
            }
            // Card tab gets both the game and the island data.
            UI.OpenUIForm("Assets/GameMain/UI/UI_Card/Resources/UI_Card.prefab", "UIGroup", new UI_Card.UICardDto
            {
                game = dto.game,
                islandData = dto.islandData
            });
            HideMainIcon(false);
            ChangeIcon((int)UIType.UI_Card, (int)uIType);
            MoveShadow((int)UIType.UI_Card);
            uIType = UIType.UI_Card;
        }

    }
    //商店
    public void OpenShop()
    {
        // Shop opener receives dto.game as its user data.
        if (uIType != UIType.UI_Shop && CheckBtn)
        {
            if (uIType == UIType.UI_Shop && !UI_Shop.inst.canClose)
            {
                return;
            }
            CheckBtn = false;
            if (uIType != UIType.UI_Main)
            {
                CloseUI();
            }
            UI.OpenUIForm("Assets/GameMain/UI/UI_Shop/Resources/UI_Shop.prefab", "UIGroup", dto.game);
            HideMainIcon(false);
            ChangeIcon((int)UIType.UI_Shop, (int)uIType);
            MoveShadow((int)UIType.UI_Shop);
            uIType = UIType.UI_Shop;
        }
    }
    //魔法店
    public void OpenMagic()
    {
        if (uIType != UIType.UI_Magic && CheckBtn)
        {
            if (uIType == UIType.UI_Shop && !UI_Shop.inst.canClose)
            {
                return;
            }
            CheckBtn = false;
            if (uIType != UIType.UI_Main)
            {
                CloseUI();
            }
            UI.OpenUIForm("Assets/GameMain/UI/UI_Magic/Resources/UI_Magic.prefab", "UIGroup", new UI_Magic.UIMagicDto
            {
                game = dto.game
            });
            HideMainIcon(false);
            ChangeIcon((int)UIType.UI_Magic, (int)uIType);
            MoveShadow((int)UIType.UI_Magic);
            uIType = UIType.UI_Magic;
        }
    }


    /// <summary>
    /// Opens the gift form that matches the type the gift manager reports; the three timed types
    /// share one prefab and differ only in the type field, and a type with no case opens nothing
    /// but still hides the bars.
    /// </summary>
    public void OpenGift()
    {
        var type = GiftManager.inst.GetGiftType();
        switch (type)
        {
            case GiftManager.Type.Rookie:
                GameEntry.UI.OpenUIForm("Assets/GameMain/UI/UI_RookieGift/Resources/UI_RookieGift.prefab", "UIGroup", new UI_RookieGift.UIRookieGiftDto
                {
                    _profitSpeed = dto.game.ProfitSpeed
                });
                break;
            case GiftManager.Type.Time1:
                GameEntry.UI.OpenUIForm("Assets/GameMain/UI/UI_TimeGift/Resources/UI_TimeGift.prefab", "UIGroup", new UI_TimeGift.UITimeGiftDto
                {
                    type = UI_TimeGift.Type.Time1,
                    _profitSpeed = dto.game.ProfitSpeed
                });
                break;
            case GiftManager.Type.Time2:
                GameEntry.UI.OpenUIForm("Assets/GameMain/UI/UI_TimeGift/Resources/UI_TimeGift.prefab", "UIGroup", new UI_TimeGift.UITimeGiftDto
                {
                    type = UI_TimeGift.Type.Time2,
                    _profitSpeed = dto.game.ProfitSpeed
                });
                break;
            case GiftManager.Type.Time3:
                GameEntry.UI.OpenUIForm("Assets/GameMain/UI/UI_TimeGift/Resources/UI_TimeGift.prefab", "UIGroup", new UI_TimeGift.UITimeGiftDto
                {
                    type = UI_TimeGift.Type.Time3,
                    _profitSpeed = dto.game.ProfitSpeed
                });
                break;
        }
        HideIcon(false);
    }

    /// <summary>
    /// Closes the form for the tab recorded in uIType, so it must run before uIType is changed.
    /// </summary>
    private void CloseUI()
    {
        switch (uIType)
        {
            case UIType.UI_Main:
                UI.CloseUIForm(inst.UIForm);
                break;
            case UIType.UI_Task:
                UI.CloseUIForm(UI_Task.inst.UIForm);
                break;
            case UIType.UI_Card:
                UI.CloseUIForm(UI_Card.inst.UIForm);
                break;
            case UIType.UI_Shop:
                UI.CloseUIForm(UI_Shop.inst.UIForm);
                break;
            case UIType.UI_Magic:
                UI.CloseUIForm(UI_Magic.inst.UIForm);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows or hides the left bar and balloon while keeping the bottom bar; when showing, the
    /// balloon stays hidden while an award is open.
    /// </summary>
    private void HideMainIcon(bool flag)
    {
        UtilsGameObject.SetActive(Left, flag);
        if (isOpenAward && flag)
        {
            return;
        }
        UtilsGameObject.SetActive(RandomAward, flag);
    }
    /// <summary>
    /// Same as HideMainIcon but also toggles the bottom bar; form openers pass false to clear the
    /// screen and closers pass true.
    /// </summary>
    public void HideIcon(bool flag)
    {
        UtilsGameObject.SetActive(Left, flag);
        UtilsGameObject.SetActive(Bottom, flag);
        if (isOpenAward && flag)
        {
            return;
        }
        UtilsGameObject.SetActive(RandomAward, flag);
    }

    /// <summary>
    /// Icon order must match shadowTs, since both are indexed with the same UIType number.
    /// </summary>
    private void InitShadow()
    {
        icons = new List<Transform>();
        icons.Add(daoyu_select);
        icons.Add(task_select);
        icons.Add(card_select);
        icons.Add(shop_select);
        icons.Add(magic_select);
    }

    /// <summary>
    /// Raises and enlarges the new tab icon to y 76.5 at scale 1.75 and returns the old one to y 32
    /// at scale 1, both over 0.2 seconds; sprites are picked by tab number plus 1 for selected or 0
    /// for not, so news 2 and old 0 load "icon_21" and "icon_00".
    /// </summary>
    private void ChangeIcon(int news, int old)
    {
        if (icons != null)
        {
            icons[news].DOLocalMoveY(76.5f, 0.2f);
            icons[news].DOScale(new Vector3(1.75f, 1.75f, 1), 0.2f);
            icons[news].GetComponent<Image>().sprite = UILoadSprite.inst.GetSprite(string.Format("icon_{0}1", news));
            icons[old].DOLocalMoveY(32, 0.2f);
            icons[old].DOScale(new Vector3(1f,1f,1), 0.2f);
            icons[old].GetComponent<Image>().sprite = UILoadSprite.inst.GetSprite(string.Format("icon_{0}0", old));
            // A child badge is shrunk to 0.7 on the enlarged icon and set back to 1 on the old
            // one.
            if (icons[news].childCount > 0)
            {
                icons[news].GetChild(0).localScale = new Vector3(0.7f,0.7f,1);
            }
            if (icons[old].childCount > 0)
            {
                icons[old].GetChild(0).localScale = new Vector3(1f, 1f, 1);
            }
        }
    }

    /// <summary>
    /// Slides the shadow under the chosen button in 0.2 seconds and only then re-enables tab
    /// buttons.
    /// </summary>
    public void MoveShadow(int num)
    {
        shadow.DOLocalMoveX(shadowTs[num], 0.2f).OnComplete(() =>
        {
            CheckBtn = true;
        });
    }

    public void UpdateMoney(Money money)
    {

        m_RollingMoney.ToValue(money);
    }

    float oldMoney;
    Money newMoney;
    Money tempMoney;
    /// <summary>
    /// Queues a 0.8-second count from the last shown value to the new one; oldJintiao moves to the
    /// target at once, so the next change starts where this one ends. For 100 to 150 the text
    /// counts up through whole numbers, since the value is truncated to int.
    /// </summary>
    private void UpdateCoin(Coin coin)
    {
        float newCoin = coin.Value;

        moneySequence.Append(
        DOTween.To(value =>
        {
            Text_jintiao.text = ((int)value).ToString();

        }, oldJintiao, newCoin, 0.8f));
        oldJintiao = newCoin;
    }
    float oldJintiao;
    /// <summary>
    /// Sets the rolling speed counter and replays the text's DOTween animation as a visual pulse.
    /// </summary>
    private void UpdateProfitSpeed(Money moneySpeed)
    {
        m_RollingSpeed.SetValue(moneySpeed);
        Text_speed.GetComponent<DOTweenAnimation>().DORestart();
    }



    /// <summary>
    /// Hides the bars and opens the shop info form for the chosen shop, passing the game along.
    /// </summary>
    void IGameMainUI.ShowShopDetail(Shop shop, ShopData data)
    {
        HideIcon(false);
        UI.OpenUIForm("Assets/GameMain/UI/UI_Info/Resources/UI_Info.prefab", "UIGroup", new UI_Info.UIInfoDto
        {
            game = dto.game,
            shop = shop,
            data = data
        });
    }

    /// <summary>
    /// 弹出离线收益面板
    /// </summary>
    public void ShowOfflineProfit(TimeSpan time, Money profit)
    {
        if (UI_Shadow.inst != null && UI_Shadow.inst.Available)
        {
            return;
        }
        else if (UI_Tips.inst != null && UI_Tips.inst.Available)
        {
            UI_Tips.inst.ResetGuaji(time, profit);
        }
        else
        {
            GameEntry.UI.OpenUIForm("Assets/GameMain/UI/UI_Tips/Resources/UI_Tips.prefab", "DefaultGroup", new UI_Tips.UITipsDto
            {
                _time = time,
                _profit = profit,
                _game = dto.game
            });
        }
    }

    /// <summary>
    /// The unlock form gets the caller's callback and is left to report the decision through it.
    /// </summary>
    public void ConfirmUnlockShop(ShopGame game, ShopFieldData data, Action<bool> result)
    {
        GameEntry.UI.OpenUIForm("Assets/GameMain/UI/UI_UnLock/Resources/UI_UnLock.prefab", "DefaultGroup", new UI_UnLock.UIUnLockDto
        {
            _game = game,
            _data = data,
            _result = result
        });
    }


    #region 随机奖励
    /// <summary>
    /// Hides the balloon, marks the award as open, then draws an int from 0 to 100 inclusive; 0 to
    /// 60 (61 values) pays out at once with flying coins, 61 to 70 opens the award form as gold
    /// bars, and 71 to 100 opens it as money. The reward is ten times the summed shop price.
    /// </summary>
    public void OpenRandomAward(Transform tf)
    {
        QiqiuBack();
        UtilsGameObject.SetActive(RandomAward, false);
        isOpenAward = true;
        int randomNum = UnityEngine.Random.Range(0, 101);
        UI_Award_Type type;
        Money awardMoney = dto.game.GetShopSumPrice() * 10f;
        if (randomNum < 61)
        {
            // Fifteen pooled coins get staggered delays: time starts at 0.025 and grows by 0.003
            // each, ending at 0.07.
            var moneys = MoneyUIPools.CreateItem(tf.transform, 15);//动画
            float time = 0.025f;
            foreach (var item in moneys)
            {
                time += 0.003f;
                item.GetComponent<Animation_money>().delaytime = time;
                item.GetComponent<Animation_money>().Init();
            }

            // Payout delay is 1 divided by the last stagger times the frame time; with time 0.07
            // at about 0.0167 s per frame that is about 0.24 s, and DelayAddMoney adds 0.5 s more
            // before the money arrives.
            DelayMoney(awardMoney, 1.0f / time * Time.deltaTime, tf);
            return;
        }
        else if (randomNum < 71)
        {
            type = UI_Award_Type.jintiao;
        }
        else
        {
            type = UI_Award_Type.money;
        }
        GameEntry.UI.OpenUIForm("Assets/GameMain/UI/UI_Award/Resources/UI_Award.prefab", "DefaultGroup", new UI_Award.UIAwardDto
        {
            money = awardMoney,
            _type = type
        });
    }

    /// <summary>
    /// Shows the floating money label with the amount, started from the given transform after the
    /// given delay.
    /// </summary>
    public void MoneyShow(Money money, Transform tf, float delay)
    {
        UtilsGameObject.SetActive(Money_show, true);
        Money_show.GetComponent<Animation_show>().OnPlay(delay, tf);
        Text_money_show.text = money.ToFormatString();
    }

    /// <summary>
    /// The floating label appears only when a transform is given; the money is added after the
    /// delay either way.
    /// </summary>
    public void DelayMoney(Money money,float delay,Transform tf = null)
    {
        if (tf != null )
        {
            MoneyShow(money, tf, delay);
        }
        StartCoroutine(DelayAddMoney(money, delay));
    }
    public void Delayjintiao(Coin coin, float delay)
    {
        StartCoroutine(DelayAddjintiao(coin, delay));
    }

    /// <summary>
    /// Waits delay plus 0.5 seconds before adding the money to the game.
    /// </summary>
    IEnumerator DelayAddMoney(Money money, float delay)
    {
        yield return new WaitForSeconds(delay + 0.5f);
        dto.game.AddMoney(money);
    }

    /// <summary>
    /// Waits delay plus 0.5 seconds, then adds the gold bars to the player data and not to the
    /// game.
    /// </summary>
    IEnumerator DelayAddjintiao(Coin coin, float delay)
    {
        yield return new WaitForSeconds(delay + 0.5f);
        GameEntry.playerData.coin.Add(coin);
    }
    #endregion




    /// <summary>
    /// Dims the screen with a black overlay at alpha 120 of 255, shows the bean count as "X" plus
    /// the number, goes back to the main tab, and starts the bean animation.
    /// </summary>
    public void AnimationDouzi(int magicBean)
    {
        UtilsGameObject.SetActive(MagicShadow, true);
        MagicShadow.GetComponent<Image>().color = new Color32(0, 0, 0, 120);
        Text_douzi.text = "X" + magicBean.ToString();
        // OpenDaoyu changes nothing if the main tab is already open or a tab switch is still
        // sliding.
        OpenDaoyu();//关闭页面
        StartCoroutine(DelayAnimationDouzi());

    }

    /// <summary>
    /// After 1.5 seconds, 20 pooled beans fly with staggers from 0.028 to 0.085; the overlay closes
    /// after 1/0.085 frames plus 0.2 s, about 0.4 s at 60 frames per second.
    /// </summary>
    IEnumerator DelayAnimationDouzi()
    {
        yield return new WaitForSeconds(1.5f);
        var doubis = MagicUIPools.CreateItem(MagicShadow.transform.Find("douzi"), 20);//动画
        float time = 0.025f;
        foreach (var item in doubis)
        {
            time += 0.003f;
            item.GetComponent<Animation_magic>().delaytime = time;
            item.GetComponent<Animation_magic>().Init();
        }
        StartCoroutine(CompleteDouzi(1.0f / time * Time.deltaTime + 0.2f));
    }
    /// <summary>
    /// Hides the bean overlay once the given delay has passed.
    /// </summary>
    IEnumerator CompleteDouzi(float delay)
    {
        yield return new WaitForSeconds(delay);
        UtilsGameObject.SetActive(MagicShadow, false);
    }









}
