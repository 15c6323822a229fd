/*
 * Replays a DOTweenAnimation every cd seconds (3 by default). The timer then stays paused until
 * OnComplete sets isPlay again, and it is suspended entirely while isManager is true.
 */
using DG.Tweening;
using UnityEngine;

public class Animation_light : MonoBehaviour
{
    public DOTweenAnimation tween;
    public float cd;
    public float timecd;
    public Transform ani;
    public bool isPlay;
    public bool isManager;
    // Start is called before the first frame update

    void Start()
    {
        cd = 3f;
        timecd = 0;
        isPlay = true;
        isManager = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (isPlay && !isManager)
        {
            timecd += Time.deltaTime;

            // Strict comparison, and timecd restarts from 0, so any overshoot past 3 s is dropped.
            if (timecd > cd)
            {
                timecd = 0;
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
