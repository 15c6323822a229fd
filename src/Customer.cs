/*
 * Walks this object along path, a list of local waypoints, at a fixed speed. toNextWayPoint
 * advances pos, turns to face the next point and records the flat distance to it. Update moves
 * forward and snaps to the point once it is reached or passed. After the last point, pos returns
 * to -1 and moving stops.
 */
using System.Collections.Generic;
using UnityEngine;

public class Customer : MonoBehaviour
{
    private float speed = 6;
    private Vector3 direction = new Vector3();
    private bool moving = false;
    private float distance = 0;

    public List<Vector3> path = new List<Vector3>();
    private int pos = -1;

    // Start is called before the first frame update
    void Start()
    {
        // Start runs after the spawner has set path, so the first waypoint is read from the
        // assigned list. An empty list means no movement.
        moving = toNextWayPoint();
    }

    // Update is called once per frame
    void Update()
    {
        if (moving)
        {
            moveCharacter(Vector3.forward);

            Vector3 posLocal = transform.localPosition;
            float diff = getWayPointDistance(posLocal);
            // A distance that grows past the last frame's value means the step overshot, for
            // example 0.05 left and then 0.07, so the object snaps to the point in that case too.
            if (diff <= 0.01f || diff > distance)
            {
                transform.localPosition = new Vector3(targetWayPoint.x, posLocal.y, targetWayPoint.z);
                moving = toNextWayPoint();
                if (!moving)
                {
                    OnMoveFinished();
                }
            }
            else
            {
                distance = diff;
            }
        }
    }

    private Vector3 targetWayPoint
    {
        get { return path[pos]; }
    }

    private bool toNextWayPoint()
    {
        pos++;
        if (pos >= path.Count)
        {
            return false;
        }

        Vector3 posTarget = path[pos];

        Vector3 posLocal = transform.localPosition;

        direction = (posTarget - posLocal).normalized;
        Vector3 posWatch = targetWayPoint;
        posWatch.y = posLocal.y;
        transform.LookAt(posWatch);


        distance = getWayPointDistance(transform.localPosition);

        return true;
    }

    private void OnMoveFinished()
    {
        pos = -1;
        moving = false;
    }

    private float getWayPointDistance(Vector3 cur_pos)
    {
        Vector3 posTarget = targetWayPoint;
        return Vector2.Distance(new Vector2(posTarget.x, posTarget.z), new Vector2(cur_pos.x, cur_pos.z));
    }

    private void moveCharacter(Vector3 dir)
    {
        transform.Translate(dir * speed * Time.deltaTime);
    }
}
