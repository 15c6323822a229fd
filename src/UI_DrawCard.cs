/*
 * Runs a three-card draw. Opening shows the baoxiang view, a tap starts its open animation, and
 * then the card box scales in showing backs chosen by each card's Rare value, and each card can be
 * flipped to its face. canTurn holds one state per card: null before the box appears, 1 while
 * locked or flipped, 0 ready to flip, and 2 mid-flip. When all three are 1, the cards are granted
 * once (guarded by isGet), move to UI_Main's card_select, and the form closes; CloseUI grants them
 * too if that has not already happened.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GameFramework.DataTable;
using Restaurant;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

public class UI_DrawCard : UI_DrawCardComponent
{
    private static UI_DrawCard _inst;

    public static UI_DrawCard inst
    {
        get { return _inst; }
    }

    public UIDrawCardDto dataDto;

    protected override void OnInit(object userData)
    {
        _inst = this;

        base.OnInit(userData);
        // The coroutine runs synchronously up to its first yield, so uIBaoxiang is already
        // assigned when OnInit returns.
        StartCoroutine(InitBaoxiang());
        cards = new List<Transform>();
        cards.Add(card1.transform);
        cards.Add(card2.transform);
        cards.Add(card3.transform);
        // The layout positions are saved once so that every OnOpen can put the cards back after
        // the fly-out tween has moved them.
        cardPos1 = card1.transform.localPosition;
        cardPos2 = card2.transform.localPosition;
        cardPos3 = card3.transform.localPosition;
    }

    private IEnumerator InitBaoxiang()
    {
        GameObject baoxiang = GameObject.Instantiate(Resources.Load("BaoxiangCamera", typeof(GameObject))) as GameObject;
        uIBaoxiang = baoxiang.GetComponent<UIBaoxiang>();
        uIBaoxiang.Init(this.baoxiang.transform.GetComponent<RawImage>());
        yield return new WaitForFixedUpdate();
    }

    protected override void OnOpen(object userData)
    {
        base.OnOpen(userData);

        // userData must be a boxed UIDrawCardDto, or the cast throws.
        this.dataDto = (UIDrawCardDto)userData;

        isGet = false;
        canTurn = null;

        ClickBaoxiang = false;
        IsClose = false;

        box.transform.localScale = Vector3.zero;

        // Stops tweens left over from a previous open before positions and scales are reset, so an
        // old fly-out or bobbing loop cannot keep moving the cards.
        scale1.Kill();
        scale2.Kill();
        scale3.Kill();

        move1.Kill();
        move2.Kill();
        move3.Kill();

        card1.transform.localPosition = cardPos1;
        card2.transform.localPosition = cardPos2;
        card3.transform.localPosition = cardPos3;

        card1.transform.localScale = Vector3.one;
        card2.transform.localScale = Vector3.one;
        card3.transform.localScale = Vector3.one;

        UtilsGameObject.SetActive(baoxiang, true);
        baoxiang.GetComponent<DOTweenAnimation>().DORestart(false);
    }

    protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
    }

    public void CanClickBaoXiang()
    {
        Tips.text = "点击打开！";
        ClickBaoxiang = true;
    }

    /// <summary>
    /// Bound to taps. The first tap after CanClickBaoXiang opens the baoxiang. Later taps flip
    /// every card still in state 0, so no card flips before the box tween finishes.
    /// </summary>
    public void Close()
    {
        if (ClickBaoxiang)
        {
            Tips.text = "";
            ClickBaoxiang = false;
            StartCoroutine(InitCard());
            uIBaoxiang.SetBaoxiangOpen();
        }

        OnTurnAround(0);
        OnTurnAround(1);
        OnTurnAround(2);
    }

    public bool IsClose;

    /// <summary>
    /// Runs after each card flip. It returns early until all three cards are in state 1, unless
    /// IsClose is already set, and isGet makes the grant and fly-out happen only once.
    /// </summary>
    private void OnGetCard()
    {
        if (canTurn != null)
        {
            if (!IsClose)
            {
                for (int i = 0; i < canTurn.Count; i++)
                {
                    if (canTurn[i] != 1)
                    {
                        return;
                    }
                }
            }
        }

        if (isGet)
        {
            return;
        }

        isGet = true;
        // Free draws go through the shop's treasure-box fetch; otherwise each card is added
        // directly with a count of 1.
        if (dataDto.IsFree)
        {
            GameEntry.Shop.FetchTreasureBox(dataDto.cards);
        }
        else
        {
            for (int i = 0; i < dataDto.cards.Length; i++)
            {
                UnityGameFramework.Runtime.GameEntry.GetComponent<CardComponent>().AddCard(dataDto.cards[i].CardId, 1);
            }
        }

        Tips.text = "";
        uIBaoxiang.SetBaoxiangIdle();
        UtilsGameObject.SetActive(baoxiang, false);

        move1.Kill();
        move2.Kill();
        move3.Kill();

        // Each card moves to card_select's world position and shrinks to zero over 1 second. Only
        // move1 has the completion callback, so the form closes once.
        move1 = card1.transform.DOMove(UI_Main.inst.card_select.position, 1);
        move2 = card2.transform.DOMove(UI_Main.inst.card_select.position, 1);
        move3 = card3.transform.DOMove(UI_Main.inst.card_select.position, 1);

        scale1 = card1.transform.DOScale(0, 1);
        scale2 = card2.transform.DOScale(0, 1);
        scale3 = card3.transform.DOScale(0, 1);

        move1.OnComplete(OnCloseComplete);
        move1.PlayForward();
        move2.PlayForward();
        move3.PlayForward();
        scale1.PlayForward();
        scale2.PlayForward();
        scale3.PlayForward();
        IsClose = true;
    }


    private void OnCloseComplete()
    {
        UI_Card.inst.InitCard();
        UI.CloseUIForm(this.UIForm);
    }

    private bool isGet;
    private float BoxTime = 0.5f;
    /// <summary>
    /// A flip is two TurnTime rotations, 0 to 90 degrees and back again, so it takes 0.4 seconds in
    /// total.
    /// </summary>
    private float TurnTime = 0.2f;
    public List<int> canTurn;
    public List<Transform> cards;
    private bool ClickBaoxiang;
    public UIBaoxiang uIBaoxiang;
    public Tween move1;
    public Tween move2;
    public Tween move3;
    public Tween scale1;
    public Tween scale2;
    public Tween scale3;
    public Vector3 cardPos1;
    public Vector3 cardPos2;
    public Vector3 cardPos3;
    /// <summary>
    /// After 1 s the effect plays. After 0.3 s more, all cards are locked at state 1 and given the
    /// back sprite for their Rare value with the description hidden, and the box scales in over
    /// BoxTime.
    /// </summary>
    IEnumerator InitCard()
    {
        yield return new WaitForSeconds(1f);
        uIBaoxiang.PlayEff();
        yield return new WaitForSeconds(0.3f);
        this.canTurn = new List<int>() { 1, 1, 1 };
        for (int i = 0; i < cards.Count; i++)
        {
            cards[i].GetComponent<Image>().sprite = UILoadSprite.inst.GetSprite("icon_card_beimian" + dataDto.cards[i].Rare);
            UtilsGameObject.SetActive(cards[i].Find("desc").gameObject, false);
        }

        box.transform.DOScale(Vector3.one, BoxTime).OnComplete(BoxTweenComplete);
    }

    void BoxTweenComplete()
    {
        this.canTurn = new List<int>() { 0, 0, 0 };
        Tips.text = "点击卡牌翻面！";
        // Each card bobs 50 units up and back every 2 seconds without end, and delays of 0, 0.5
        // and 1 s keep the three cards out of step. OnGetCard kills and replaces these loops.
        move1 = card1.transform.DOLocalMoveY(cardPos1.y + 50, 2).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        move2 = card2.transform.DOLocalMoveY(cardPos2.y + 50, 2).SetLoops(-1, LoopType.Yoyo).SetDelay(0.5f).SetEase(Ease.Linear);
        move3 = card3.transform.DOLocalMoveY(cardPos3.y + 50, 2).SetLoops(-1, LoopType.Yoyo).SetDelay(1).SetEase(Ease.Linear);
        move1.PlayForward();
        move2.PlayForward();
        move3.PlayForward();
    }

    public void OnTurnAround(int id)
    {
        if (canTurn != null)
        {
            // Only a card in state 0 starts a flip, and setting state 2 at once makes repeated
            // taps during the flip do nothing.
            if (canTurn[id] == 0)
            {
                canTurn[id] = 2;
                cards[id].DORotate(new Vector3(0, 90, 0), TurnTime);
                StartCoroutine(CardTweenMiddle(id, TurnTime));
            }
        }
    }

    IEnumerator CardTweenMiddle(int id, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // At the 90-degree point the card is edge-on, so the face sprite and description are
        // swapped in before it rotates back.
        cards[id].GetComponent<Image>().sprite = UILoadSprite.inst.GetSprite("icon_card_unlock" + dataDto.cards[id].CardId);
        UtilsGameObject.SetActive(cards[id].Find("desc").gameObject, true);
        cards[id].Find("desc").GetComponent<Text>().text = dataDto.cards[id].Desc;
        cards[id].Find("desc").GetComponent<Text>().color = UtilsColor.GetColor(RareColor[dataDto.cards[id].Rare]);
        cards[id].DORotate(new Vector3(0, 0, 0), TurnTime);
        StartCoroutine(CardTweenComplete(id, TurnTime));
    }

    IEnumerator CardTweenComplete(int id, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // The card is marked done once the rotation back ends. The extra 1 s lets the face be seen
        // before OnGetCard checks all the cards.
        this.canTurn[id] = 1;
        yield return new WaitForSeconds(1f);
        OnGetCard();
    }

    /// <summary>
    /// This list is indexed by a card's Rare value, so Rare must be 0, 1 or 2 for the description
    /// colour lookup.
    /// </summary>
    private List<string> RareColor = new List<string>
    {
        "105623",
        "133850",
        "4E2E10",
    };

    public override void CloseUI()
    {
        // Grants the draw if the player closes the form before the flip sequence has done so,
        // using the same free or paid path as OnGetCard.
        if (!isGet && dataDto.IsFree)
        {
            GameEntry.Shop.FetchTreasureBox(dataDto.cards);
        }
        else if (!isGet)
        {
            for (int i = 0; i < dataDto.cards.Length; i++)
            {
                UnityGameFramework.Runtime.GameEntry.GetComponent<CardComponent>().AddCard(dataDto.cards[i].CardId, 1);
            }
        }
        isGet = true;

        this.Eff_caidai.OnComplete();
        UI.CloseUIForm(this.UIForm);
        UI_Main.inst.OpenDaoyu();
    }

    public struct UIDrawCardDto
    {
        public CardData[] cards;
        public bool IsFree;
    }
}
