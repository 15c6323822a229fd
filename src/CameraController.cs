/*
 * Caches this object's Lean zoom and move components in Start. Update does nothing.
 */
using UnityEngine;
using Lean.Touch;

public class CameraController : MonoBehaviour
{
    LeanCameraZoom leanZoom;
    LeanCameraMove leanMove;

    LeanFingerTap tap;



    // Start is called before the first frame update
    void Start()
    {
        leanZoom = GetComponent<LeanCameraZoom>();
        leanMove = GetComponent<LeanCameraMove>();

    }
    private void Update()
    {

    }
}
