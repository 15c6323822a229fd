/*
 * Replays the assigned DOTween animation each time 2 seconds pass. Counting pauses from each
 * restart until OnComplete is called, and does not run while isOn is set.
 */
using UnityEngine;
using DG.Tweening;

public class Animation_scale : MonoBehaviour
{
    public DOTweenAnimation tween;
    public float cd;
    public float timecd;
    public bool isPlay;
    public bool isOn;
    void Start()
    {
        cd = 2.0f;
        timecd = 0;
        isPlay = true;
        isOn = false;
    }

    // Update is called once per frame
    void Update()
    {
        if( isPlay && !isOn ) 
        { 
            timecd += Time.deltaTime;

            if( timecd > cd ) 
            { 
                timecd = 0.0f;
                tween.DORestart();
                isPlay = false;
            }
        }
    }

    public void OnComplete() 
    { 
        isPlay = true;
    }
}
