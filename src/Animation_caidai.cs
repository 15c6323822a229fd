/*
 * Flies one confetti piece along a random quadratic Bezier curve in local space and tells its
 * Eff_caidai owner when the piece lands. Init picks the target and control points. Update then
 * advances t by a fixed step each frame, so the flight lasts a number of frames rather than a
 * number of seconds.
 */
using UnityEngine;

public class Animation_caidai : MonoBehaviour
{
    public Eff_caidai eff_Caidai;
    public Vector3 startPos;
    public Vector3 offsetPos;
    public Vector3 targPos;
    public Vector2 offset;
    public float t;
    public float offsetT;

    private void Update()
    {
        if(t < 1)
        {
            // The position is (1-t)²·start + 2t(1-t)·control + t²·target.
            float x = startPos.x * Mathf.Pow(1 - t, 2) + offsetPos.x * t * (1 - t) * 2
                    + targPos.x * Mathf.Pow(t, 2);
            float y = startPos.y * Mathf.Pow(1 - t, 2) + offsetPos.y * t * (1 - t) * 2
                + targPos.y * Mathf.Pow(t, 2);
            transform.localPosition = new Vector3(x, y, 0);
            t += offsetT;
            // Once t reaches 1 the outer check fails, so OnComplete runs once and the piece stops
            // moving.
            if(t >= 1)
            {
                eff_Caidai.OnComplete(transform);
            }
        }
    }

    public void Init(Vector2 _offset,float _offsetT,float _offsetY)
    {
        offset = _offset;
        offsetT = _offsetT;
        // t starts one step in, so with a step of 0.04 the piece lands after about 24 frames.
        t = offsetT;
        startPos = transform.localPosition;
        var isLeft = Random.Range(0, 2) > 0 ? true : false;
        // Random.Range(-1, 2) returns -1, 0 or 1, so a piece rises one time in three, while the
        // left/right choice is even.
        var isUp = Random.Range(-1, 2) > 0 ? true : false;
        // A _offsetY of zero or less falls back to a push of 250.
        var pushY = _offsetY > 0 ? _offsetY : 250;
        float x = transform.localPosition.x + (isLeft ? Random.Range(10, _offset.x) : -Random.Range(10, _offset.x));
        float y = transform.localPosition.y + (isUp ? Random.Range(pushY, _offset.y/2) :
            - Random.Range(pushY, _offset.y));
            
        targPos = new Vector3(x, y, 0);
        float offx = transform.localPosition.x + (targPos.x - transform.localPosition.x) * 0.2f;
        // The control point sits a fifth of the way across. It is 50 to offset.y/2 above the
        // target for a rising piece, or above the start for a falling one, which bends the path
        // into an arc.
        float offy = (isUp ? y : transform.localPosition.y) +  Random.Range(50, _offset.y / 2);
        offsetPos = new Vector3(offx, offy,0);
    }

}
