/*
 * Holds references to the main screen's widgets and fills them in during OnInit by looking up
 * fixed child paths under SafeArea. The fields form seven groups: top-bar counters, left-side
 * buttons with countdown texts, bottom tabs, and four UIPools groups, each with Pools, Idle and
 * items children plus a target RectTransform. Nothing here reads game state or changes what is
 * shown. The fields hold their widgets only once OnInit has run.
 */
using UnityEngine;
using UnityEngine.UI;
using GameFramework.Resource;
using UnityGameFramework.Runtime;
using GameFramework.Event;
using DG.Tweening;
using Restaurant;
using static Restaurant.Game.MortgageManager;
using Restaurant.Game;
using static Restaurant.Constant;
using GameFramework.Fsm;

public class UI_MainComponent : UGui
{
    // Child_1
    public DOTweenAnimation MoneyDoTween;
    /// <summary>
    /// Top bar. Each DOTweenAnimation sits on the icon next to its counter's Text child, so the
    /// animated icon and the number are separate objects.
    /// </summary>
    public UnityEngine.UI.Text Text_money;
    public DOTweenAnimation JintiaoDoTween;
    public UnityEngine.UI.Text Text_jintiao;
    /// <summary>
    /// shouyiWindow is the Text_speed node itself, while the field Text_speed holds that node's
    /// Text child.
    /// </summary>
    public GameObject shouyiWindow;
    public UnityEngine.UI.Text Text_speed;
    /// <summary>
    /// SpeedRawImage sits under speedx2, so deactivating speedx2 also hides it.
    /// </summary>
    public GameObject speedx2;
    public GameObject SpeedRawImage;

    // Child_2
    public GameObject Left;
    /// <summary>
    /// Left column with four buttons. Each of the two countdown objects is the parent of its number
    /// Text, so a number stays hidden while its countdown object is off.
    /// </summary>
    public GameObject quanchangchuxiao;
    public GameObject chuxiao_qcountdown;
    public UnityEngine.UI.Text chuxiao_countdown_num;
    public GameObject xianshilibao;
    public GameObject timelibao_msg;
    public GameObject libao_countdown;
    public UnityEngine.UI.Text libao_countdown_num;
    public GameObject xingshoulibao;
    public GameObject rookielibao_msg;
    public GameObject chaojijingjiren;
    /// <summary>
    /// ani, slow and JinglirenRawImage are all children of the chaojijingjiren button and hide with
    /// it.
    /// </summary>
    public GameObject ani;
    public GameObject slow;
    /// <summary>
    /// Kept as a GameObject, not a RawImage, so code that needs the image must call GetComponent on
    /// it.
    /// </summary>
    public GameObject JinglirenRawImage;

    // Child_3
    public GameObject Bottom;
    /// <summary>
    /// Bottom tabs. Each tab's select node is the parent of its msg object, so hiding select also
    /// hides msg.
    /// </summary>
    public RectTransform shadow;
    public RectTransform daoyu_select;
    public GameObject daoyu_msg;
    public RectTransform task_select;
    public GameObject task_msg;
    public RectTransform card_select;
    /// <summary>
    /// BoxDoTween and card_select are two components on the same btn_card/select node. MagicDoTween
    /// and magic_select likewise share btn_magic/select.
    /// </summary>
    public DOTweenAnimation BoxDoTween;
    public GameObject card_msg;
    public RectTransform shop_select;
    public GameObject shop_msg;
    public RectTransform magic_select;
    public DOTweenAnimation MagicDoTween;
    public GameObject magic_msg;

    // Child_4
    public UIPools JintiaoUIPools;
    /// <summary>
    /// Each pool group below pairs a UIPools component with its Pools, Idle and items children.
    /// </summary>
    public RectTransform JintiaoPools;
    public RectTransform JintiaoIdle;
    public RectTransform Jintiaoitems;

    // Child_5
    public UIPools MoneyUIPools;
    public RectTransform MoneyPools;
    public RectTransform MoneyIdle;
    public RectTransform Moneyitems;

    // Child_6
    public GameObject Money_show;
    /// <summary>
    /// Money_show and its Text live under the MoneyPools node, so they move and hide with it.
    /// </summary>
    public UnityEngine.UI.Text Text_money_show;
    public RectTransform moneyTarget;
    public RectTransform jintiaoTarget;
    /// <summary>
    /// MagicShadow is SafeArea/Shadow with the douzi count inside it. It is a different object from
    /// the Bottom shadow RectTransform above.
    /// </summary>
    public GameObject MagicShadow;
    public UnityEngine.UI.Text Text_douzi;
    public UIPools MagicUIPools;
    public RectTransform MagicPools;
    public RectTransform MagicIdle;
    public RectTransform Magicitems;
    public RectTransform magicTarget;

    // Child_7
    public UIPools BoxUIPools;
    /// <summary>
    /// Box pool group, with RandomAward as a separate node placed directly under SafeArea.
    /// </summary>
    public RectTransform BoxPools;
    public RectTransform BoxIdle;
    public RectTransform Boxitems;
    public RectTransform boxTarget;
    public GameObject RandomAward;

    /// <summary>
    /// Runs base.OnInit first, then resolves every field from a fixed path under this transform,
    /// overwriting whatever the fields held before. Transform.Find returns null for a missing path,
    /// so a renamed node throws on the following GetComponent or gameObject access and leaves the
    /// later fields unset.
    /// </summary>
    protected override void OnInit(object userData)
    {
        base.OnInit(userData);

        // Child_1
        this.MoneyDoTween = this.transform.Find("SafeArea/Top/Text_money/icon").GetComponent<DOTweenAnimation>();
        // Paths are relative to this transform and use '/' between child names; each segment must
        // match the hierarchy exactly.
        this.Text_money = this.transform.Find("SafeArea/Top/Text_money/Text").GetComponent<UnityEngine.UI.Text>();
        this.JintiaoDoTween = this.transform.Find("SafeArea/Top/Text_jintiao/icon").GetComponent<DOTweenAnimation>();
        this.Text_jintiao = this.transform.Find("SafeArea/Top/Text_jintiao/Text").GetComponent<UnityEngine.UI.Text>();
        this.shouyiWindow = this.transform.Find("SafeArea/Top/Text_speed").gameObject;
        this.Text_speed = this.transform.Find("SafeArea/Top/Text_speed/Text").GetComponent<UnityEngine.UI.Text>();
        this.speedx2 = this.transform.Find("SafeArea/Top/Text_speed/speedx2").gameObject;
        this.SpeedRawImage = this.transform.Find("SafeArea/Top/Text_speed/speedx2/SpeedRawImage").gameObject;

        // Child_2
        this.Left = this.transform.Find("SafeArea/Left").gameObject;
        this.quanchangchuxiao = this.transform.Find("SafeArea/Left/btn_quanchangchuxiao").gameObject;
        this.chuxiao_qcountdown = this.transform.Find("SafeArea/Left/btn_quanchangchuxiao/countdown").gameObject;
        this.chuxiao_countdown_num = this.transform.Find("SafeArea/Left/btn_quanchangchuxiao/countdown/Text").GetComponent<UnityEngine.UI.Text>();
        this.xianshilibao = this.transform.Find("SafeArea/Left/btn_xianshilibao").gameObject;
        this.timelibao_msg = this.transform.Find("SafeArea/Left/btn_xianshilibao/msg").gameObject;
        this.libao_countdown = this.transform.Find("SafeArea/Left/btn_xianshilibao/countdown").gameObject;
        this.libao_countdown_num = this.transform.Find("SafeArea/Left/btn_xianshilibao/countdown/Text").GetComponent<UnityEngine.UI.Text>();
        this.xingshoulibao = this.transform.Find("SafeArea/Left/btn_xingshoulibao").gameObject;
        this.rookielibao_msg = this.transform.Find("SafeArea/Left/btn_xingshoulibao/msg").gameObject;
        this.chaojijingjiren = this.transform.Find("SafeArea/Left/btn_chaojijingjiren").gameObject;
        this.ani = this.transform.Find("SafeArea/Left/btn_chaojijingjiren/ani").gameObject;
        this.slow = this.transform.Find("SafeArea/Left/btn_chaojijingjiren/slow").gameObject;
        this.JinglirenRawImage = this.transform.Find("SafeArea/Left/btn_chaojijingjiren/JinglirenRawImage").gameObject;

        // Child_3
        this.Bottom = this.transform.Find("SafeArea/Bottom").gameObject;
        this.shadow = this.transform.Find("SafeArea/Bottom/shadow").GetComponent<RectTransform>();
        this.daoyu_select = this.transform.Find("SafeArea/Bottom/btn_daoyu/select").GetComponent<RectTransform>();
        this.daoyu_msg = this.transform.Find("SafeArea/Bottom/btn_daoyu/select/msg").gameObject;
        this.task_select = this.transform.Find("SafeArea/Bottom/btn_task/select").GetComponent<RectTransform>();
        this.task_msg = this.transform.Find("SafeArea/Bottom/btn_task/select/msg").gameObject;
        this.card_select = this.transform.Find("SafeArea/Bottom/btn_card/select").GetComponent<RectTransform>();
        // This is the same node as card_select. GetComponent returns null without throwing if that
        // node has no DOTweenAnimation.
        this.BoxDoTween = this.transform.Find("SafeArea/Bottom/btn_card/select").GetComponent<DOTweenAnimation>();
        this.card_msg = this.transform.Find("SafeArea/Bottom/btn_card/select/msg").gameObject;
        this.shop_select = this.transform.Find("SafeArea/Bottom/btn_shop/select").GetComponent<RectTransform>();
        this.shop_msg = this.transform.Find("SafeArea/Bottom/btn_shop/select/msg").gameObject;
        this.magic_select = this.transform.Find("SafeArea/Bottom/btn_magic/select").GetComponent<RectTransform>();
        this.MagicDoTween = this.transform.Find("SafeArea/Bottom/btn_magic/select").GetComponent<DOTweenAnimation>();
        this.magic_msg = this.transform.Find("SafeArea/Bottom/btn_magic/select/msg").gameObject;

        // Child_4
        this.JintiaoUIPools = this.transform.Find("SafeArea/JintiaoPools").GetComponent<UIPools>();
        // The pool's own component is on SafeArea/JintiaoPools, and its Pools, Idle and items
        // children are looked up separately.
        this.JintiaoPools = this.transform.Find("SafeArea/JintiaoPools/Pools").GetComponent<RectTransform>();
        this.JintiaoIdle = this.transform.Find("SafeArea/JintiaoPools/Idle").GetComponent<RectTransform>();
        this.Jintiaoitems = this.transform.Find("SafeArea/JintiaoPools/items").GetComponent<RectTransform>();

        // Child_5
        this.MoneyUIPools = this.transform.Find("SafeArea/MoneyPools").GetComponent<UIPools>();
        this.MoneyPools = this.transform.Find("SafeArea/MoneyPools/Pools").GetComponent<RectTransform>();
        this.MoneyIdle = this.transform.Find("SafeArea/MoneyPools/Idle").GetComponent<RectTransform>();
        this.Moneyitems = this.transform.Find("SafeArea/MoneyPools/items").GetComponent<RectTransform>();

        // Child_6
        this.Money_show = this.transform.Find("SafeArea/MoneyPools/show").gameObject;
        // Found under MoneyPools, not next to moneyTarget.
        this.Text_money_show = this.transform.Find("SafeArea/MoneyPools/show/Text").GetComponent<UnityEngine.UI.Text>();
        // The targets sit directly under SafeArea, outside the pool nodes, so their positions do
        // not follow a pool node.
        this.moneyTarget = this.transform.Find("SafeArea/MoneyTarget").GetComponent<RectTransform>();
        this.jintiaoTarget = this.transform.Find("SafeArea/JintiaoTarget").GetComponent<RectTransform>();
        this.MagicShadow = this.transform.Find("SafeArea/Shadow").gameObject;
        this.Text_douzi = this.transform.Find("SafeArea/Shadow/num").GetComponent<UnityEngine.UI.Text>();
        this.MagicUIPools = this.transform.Find("SafeArea/MagicPools").GetComponent<UIPools>();
        this.MagicPools = this.transform.Find("SafeArea/MagicPools/Pools").GetComponent<RectTransform>();
        this.MagicIdle = this.transform.Find("SafeArea/MagicPools/Idle").GetComponent<RectTransform>();
        this.Magicitems = this.transform.Find("SafeArea/MagicPools/items").GetComponent<RectTransform>();
        this.magicTarget = this.transform.Find("SafeArea/MagicTarget").GetComponent<RectTransform>();

        // Child_7
        this.BoxUIPools = this.transform.Find("SafeArea/BoxPools").GetComponent<UIPools>();
        // Same Pools/Idle/items layout as the other three pool groups.
        this.BoxPools = this.transform.Find("SafeArea/BoxPools/Pools").GetComponent<RectTransform>();
        this.BoxIdle = this.transform.Find("SafeArea/BoxPools/Idle").GetComponent<RectTransform>();
        this.Boxitems = this.transform.Find("SafeArea/BoxPools/items").GetComponent<RectTransform>();
        this.boxTarget = this.transform.Find("SafeArea/BoxTarget").GetComponent<RectTransform>();
        this.RandomAward = this.transform.Find("SafeArea/RandomAward").gameObject;
    }
}
