/*
 * Stands in for Camera.ScreenToWorldPoint (UnityEngine), which Lean Touch's screen depth and the UI's
 * RectTransformUtility need: a screen point taken through the camera's view at the given depth.
 */
namespace UnityEngine
{
    public static class CameraExtraForLibs
    {
        public static Vector3 ScreenToWorldPoint(this Camera camera, Vector3 position)
        {
            // The height of the view, in world units, at the point's depth.
            var halfAngle = camera.fieldOfView * 0.5f * Mathf.Deg2Rad;
            var viewHeight = camera.orthographic ? 2 * camera.orthographicSize : 2 * position.z * Mathf.Sin(halfAngle) / Mathf.Cos(halfAngle);
            var scale = viewHeight / Screen.height;
            var local = new Vector3((position.x - Screen.width * 0.5f) * scale, (position.y - Screen.height * 0.5f) * scale, position.z);
            return camera.transform.position + camera.transform.rotation * local;
        }
    }
}
