/*
 * Replaces Lean Touch's camera move so that dragging pans the camera only across the ground plane.
 */
using UnityEngine;

public class LeanCameraMoveExtension : Lean.Touch.LeanCameraMove
{
    private Transform CachedTransform;

    private void Awake()
    {
        CachedTransform = transform;
    }

    protected override void LateUpdate()
    {
        var fingers = Lean.Touch.LeanTouch.GetFingers(IgnoreStartedOverGui, IgnoreIsOverGui, RequiredFingerCount);

        // Calculate the difference, and adjust this transform
        var lastScreenPoint = Lean.Touch.LeanGesture.GetLastScreenCenter(fingers);
        var screenPoint = Lean.Touch.LeanGesture.GetScreenCenter(fingers);
        Vector3 worldDelta = ScreenDepth.ConvertDelta(lastScreenPoint, screenPoint, gameObject);
        // Zeroing y keeps the camera's height fixed. The delta is subtracted so the view follows
        // the finger, and Sensitivity scales it.
        worldDelta.y = 0;
        CachedTransform.position -= worldDelta * Sensitivity;
    }
}
