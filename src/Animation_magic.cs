/*
 * Moves a UI image along two quadratic Bezier curves: first a short random arc away from where it
 * was placed, then a curve toward UI_Main's magic target while DOTween shrinks and fades it. Init
 * must run after placement to pick the first curve, and OnEnable resets the flags so the first arc
 * starts on the next Update. When the second curve ends, both tweens are killed, a shared tween
 * restarts and the object returns to the pool.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Animation_magic : MonoBehaviour
{
    //目标
    public RectTransform target;
    //持续时间
    public float duration;
    //延迟时间
    public float delay;

    //移动曲线
    public AnimationCurve moveCurve;
    //淡出动画
    public Tween fadeTween;
    //缩放
    public Tween scaleTween;

    //移动
    public Vector3 startPos;
    public Vector3 offsetPos;
    public Vector3 targPos;
    public float t;
    public float speed = 2.5f;
    public float offsetT;

    //移动2
    public Vector3 startPos2;
    public Vector3 offsetPos2;
    public Vector3 targPos2;
    public float t2;

    public float offsetT2;

    public float delaytime;

    public bool CanMove;
    public bool startMove;
    float curveX;



    void Start()
    {
        this.target = UI_Main.inst.magicTarget;
        offsetT = 0.125f;
        offsetT2 = delaytime;
        // offsetT2 is the per-frame step of the second curve, so the tween duration is its frame
        // count times the frame time seen at Start, e.g. step 0.05 at 0.02 s per frame gives 20
        // frames, 0.4 s.
        duration = 1 / offsetT2 * Time.deltaTime;
    }

    private void OnEnable()
    {
        t2 = 0f;
        CanMove = false;
        startMove = true;
        curveX = 0;
    }
    public void Init()
    {
        t = offsetT;
        transform.localScale = Vector3.one;
        GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        startPos = transform.localPosition;
        bool right = Random.Range(0, 2) > 0;
        // The integer Random.Range excludes its max, so right is true for one of two values but up
        // only for one of three.
        bool up = Random.Range(-1, 2) > 0;
        float addX = transform.localPosition.x + (right ? Random.Range(10, 150) : -Random.Range(10, 150));
        float addY = transform.localPosition.y + (up ? Random.Range(50, 100) : -Random.Range(50, 200));
        targPos = new Vector3(addX, addY);
        float offsetX = transform.localPosition.x + (targPos.x - transform.localPosition.x) * 0.2f;
        float offsetY = (up ? addY : transform.localPosition.y) + Random.Range(50, 100);
        offsetPos = new Vector3(offsetX, offsetY);
    }

    void OnComplete()
    {
        scaleTween.Kill();
        fadeTween.Kill();
        UI_Main.inst.MagicDoTween.DORestart();
        UI_Main.inst.MagicUIPools.OnComplete(transform);
    }

    void Update()
    {
        curveX += Time.deltaTime * speed;

        if (startMove)
        {
            // Quadratic Bezier (1-t)²·start + 2t(1-t)·offset + t²·target; t is the value evaluated
            // on the previous frame.
            float x = startPos.x * Mathf.Pow((1 - t), 2) + offsetPos.x * t * (1 - t) * 2 + targPos.x * Mathf.Pow(t, 2);
            float y = startPos.y * Mathf.Pow((1 - t), 2) + offsetPos.y * t * (1 - t) * 2 + targPos.y * Mathf.Pow(t, 2);
            t = moveCurve.Evaluate(curveX);
            transform.localPosition = new Vector3(x, y, 0);
            // With speed 2.5, curveX reaches 1 after about 0.4 s.
            if (curveX >= 1)
            {
                StartCoroutine(OnMove());
                startMove = false;
                curveX = 0;
            }
        }

        if (CanMove && t2 < 1f)
        {
            float x2 = startPos2.x * Mathf.Pow((1 - t2), 2) + offsetPos2.x * t2 * (1 - t2) * 2 + targPos2.x * Mathf.Pow(t2, 2);
            float y2 = startPos2.y * Mathf.Pow((1 - t2), 2) + offsetPos2.y * t2 * (1 - t2) * 2 + targPos2.y * Mathf.Pow(t2, 2);
            transform.localPosition = new Vector3(x2, y2, 0);

            // The step is per frame, not per second, so the second curve's speed follows the frame
            // rate.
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
        yield return new WaitForSeconds(0.0f);
        startPos2 = this.transform.localPosition;
        // Control point lies a quarter of the way to the target in x and two thirds in y, bending
        // the path.
        offsetPos2 = new Vector3(this.transform.localPosition.x - (this.transform.localPosition.x - target.localPosition.x) / 4,
                this.transform.localPosition.y - (this.transform.localPosition.y - target.localPosition.y) / 1.5f, 0);
        targPos2 = target.localPosition; t2 = offsetT2;
        CanMove = true;
        scaleTween = transform.DOScale(0.2f, duration);
        scaleTween.SetEase(Ease.InQuad);
        scaleTween.PlayForward();
        fadeTween = transform.GetComponent<Image>().DOFade(0.4f, duration);
        fadeTween.SetEase(Ease.InQuad);
        fadeTween.PlayForward();
    }
}
