/*
 * Sends a coin image through two stages. First it follows a random arc away from its spot, driven
 * by moveCurve. After a 0.2 s pause it follows a second arc onto UI_Main.moneyTarget while
 * shrinking and fading. Both arcs are quadratic Béziers: Init sets the first arc's points, and
 * OnEnable rearms the first stage. When the second arc ends, the coin plays its sound and returns
 * to MoneyUIPools.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
public class Animation_money : MonoBehaviour
{
    public RectTransform target;

    public float duration;
    public float delay;
    public AnimationCurve moveCurve;

    public Tween fadeTween;
    public Tween scaleTween;

    public Vector3 startPos;
    public Vector3 offsetPos;
    public Vector3 targPos;

    public float t;
    public float offsetT;

    public Vector3 startPos2;
    public Vector3 offsetPos2;
    public Vector3 targPos2;

    public float t2;
    public float offsetT2;

    public float delaytime;
    public bool CanMove;
    public bool startMove;
    public float speed = 2;
    private float curveX;

    // Start is called before the first frame update
    void Start()
    {
        target = UI_Main.inst.moneyTarget;
        offsetT = 0.125f;
        offsetT2 = delaytime;

      

        // The second arc advances by offsetT2 each frame, so it takes 1/offsetT2 frames;
        // multiplying by this frame's time gives seconds. For example, delaytime 0.05 at 0.016 s
        // per frame gives 20 frames and 0.32 s.
        duration = 1 / offsetT2 * Time.deltaTime;

    }
    private void OnEnable()
    {
        t2 = 0;
        CanMove = false;
        startMove = true;
        curveX = 0;
    }
    public void Init()
    {
   

        t = offsetT;
        transform.localScale = Vector3.one;
        transform.GetComponent<Image>().color = new Color32(255, 255, 255, 255);

        startPos = transform.localPosition;

        var tag_X = UnityEngine.Random.Range(0, 2) > 0;
        // Range(-1, 2) yields -1, 0 or 1, so the coin heads up only one time in three.
        var tag_Y = UnityEngine.Random.Range(-1, 2) > 0;

        var targX = transform.localPosition.x + (tag_X ? UnityEngine.Random.Range(10, 150) : -UnityEngine.Random.Range(10, 150));
        // Integer Range excludes its maximum, so upward offsets are 50–99, downward 50–199 and
        // sideways 10–149.
        var targY = transform.localPosition.y + (tag_Y ? UnityEngine.Random.Range(50, 100) : -UnityEngine.Random.Range(50, 200));
        targPos = new Vector3(targX, targY, 0);

        var offsetX = transform.localPosition.x + ((targPos.x - transform.localPosition.x) * 0.2f);
        // The control point sits 20% of the way across and 50–99 above the higher of start and
        // target, so the arc bulges upward.
        var offsetY = (tag_Y ? targY : transform.localPosition.y) + UnityEngine.Random.Range(50, 100);
        offsetPos = new Vector3(offsetX, offsetY, 0);
    }


    private void OnComplete()
    {

        GetComponent<UISound>().OnPlay();

        scaleTween.Kill();
        fadeTween.Kill();
        UI_Main.inst.MoneyDoTween.DORestart();
        UI_Main.inst.MoneyUIPools.OnComplete(this.transform);
    }
    void Update()
    {
        curveX += Time.deltaTime*speed;
        if (startMove)
        {
            // Quadratic Bézier between startPos, offsetPos and targPos; it uses t from the
            // previous frame before t is refreshed from the curve.
            var x = startPos.x * Mathf.Pow((1 - t), 2) + offsetPos.x * t * (1 - t) * 2 + targPos.x * Mathf.Pow(t, 2);
            var y = startPos.y * Mathf.Pow((1 - t), 2) + offsetPos.y * t * (1 - t) * 2 + targPos.y * Mathf.Pow(t, 2);

            t = moveCurve.Evaluate(curveX);
            transform.localPosition = new Vector3(x, y, 0);

            // curveX grows by speed per second, so with speed 2 the first stage lasts half a
            // second.
            if (curveX >= 1)
            {
                StartCoroutine(OnMove());
                startMove = false;
         

                curveX = 0;
            }
        }

        if (CanMove && t2 < 1)
        {
            var x = startPos2.x * Mathf.Pow((1 - t2), 2) + offsetPos2.x * t2 * (1 - t2) * 2 + targPos2.x * Mathf.Pow(t2, 2);
            var y = startPos2.y * Mathf.Pow((1 - t2), 2) + offsetPos2.y * t2 * (1 - t2) * 2 + targPos2.y * Mathf.Pow(t2, 2);
            transform.localPosition = new Vector3(x, y, 0);

            t2 += offsetT2;
            if (t2 >= 1)
            {
                CanMove = false;
                OnComplete();
            }
        }
    }

    IEnumerator OnMove()
    {
        yield return new WaitForSeconds(0.2f);

        startPos2 = transform.localPosition;
        offsetPos2 = new Vector3(transform.localPosition.x - (transform.localPosition.x - target.localPosition.x) / 4
                                                                    , transform.localPosition.y - (transform.localPosition.y - target.localPosition.y) / 1.5f, 0);
        targPos2 = target.localPosition;
        // Starting at one step skips the t2 = 0 point, which equals the current position.
        t2 = offsetT2;
        CanMove = true;


        scaleTween = transform.DOScale(0.2f, duration);
        scaleTween.SetEase(Ease.InQuart);
        scaleTween.PlayForward();
        fadeTween = transform.GetComponent<Image>().DOFade(0.4f, duration);
        fadeTween.SetEase(Ease.InQuart);
        fadeTween.PlayForward();
    }
}
