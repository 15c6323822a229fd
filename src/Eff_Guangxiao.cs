/*
 * Replays this object's DOTweenAnimation from the start every delayTime seconds of scaled time.
 * Time is counted only while the tween's hasOnPlay flag is false.
 */
using DG.Tweening;
using UnityEngine;

public class Eff_Guangxiao : MonoBehaviour
{
    public float delayTime;
    [HideInInspector]
    public float cdTime;
    [HideInInspector]
    public DOTweenAnimation tween;
    private void Start()
    {
        cdTime = 0;
        tween = transform.GetComponent<DOTweenAnimation>();
    }
    private void Update()
    {
        if (!tween.hasOnPlay)
        {
            cdTime += Time.deltaTime;
            if (cdTime > delayTime)
            {
                cdTime = 0;
                tween.DORestart(false);
            }
        }
    }

}
