/*
 * Places the object at a given transform, floats it 150 units up over time plus 0.4 seconds, then
 * stops the tween and hides it.
 */
using UnityEngine;
using DG.Tweening;

public class Animation_show : MonoBehaviour
{
    Tween tween;
    private void OnEnable()
    {
        
    }
    public void OnPlay(float time,Transform tf)
    {
        transform.position = tf.position;

        tween = transform.DOMoveY(transform.position.y + 150, time + 0.4f);
        tween.OnComplete(OnComplete);
    }

    public void OnComplete()
    {
        tween.Kill();
        gameObject.SetActive(false);
    }
}
