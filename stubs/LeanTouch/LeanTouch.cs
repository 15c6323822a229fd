/*
 * Stands in for Lean Touch (Lean.Touch): the finger list, the gesture helpers, screen-to-world
 * depth conversion and the camera components. There is no touch screen: no finger is down unless a
 * caller adds one to LeanTouch.Fingers and sets its positions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public Vector2 ScreenPosition;

        public Vector2 LastScreenPosition;
    }

    public static class LeanTouch
    {
        public static readonly List<LeanFinger> Fingers = new List<LeanFinger>();

        static LeanTouch()
        {
            Engine.Resetting += Fingers.Clear;
        }

        // No finger is over a GUI here and nothing sets a required finger count, so every finger counts.
        public static List<LeanFinger> GetFingers(bool ignoreIfStartedOverGui, bool ignoreIfOverGui, int requiredFingerCount = 0)
        {
            return Fingers;
        }
    }

    public static class LeanGesture
    {
        public static Vector2 GetScreenCenter(List<LeanFinger> fingers)
        {
            return Center(fingers, f => f.ScreenPosition);
        }

        public static Vector2 GetLastScreenCenter(List<LeanFinger> fingers)
        {
            return Center(fingers, f => f.LastScreenPosition);
        }

        private static Vector2 Center(List<LeanFinger> fingers, System.Func<LeanFinger, Vector2> position)
        {
            var sum = Vector2.zero;
            foreach (var finger in fingers)
            {
                sum += position(finger);
            }
            return fingers.Count > 0 ? sum / fingers.Count : sum;
        }
    }

    /// <summary>
    /// Converts screen points to world points at a fixed distance in front of the object's camera.
    /// </summary>
    public struct LeanScreenDepth
    {
        public float Distance;

        public Vector3 ConvertDelta(Vector2 lastScreenPoint, Vector2 screenPoint, GameObject gameObject)
        {
            return Convert(screenPoint, gameObject) - Convert(lastScreenPoint, gameObject);
        }

        private Vector3 Convert(Vector2 screenPoint, GameObject gameObject)
        {
            return gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, Distance));
        }
    }

    /// <summary>
    /// The settings for moving the camera by the drag of the fingers; a subclass's LateUpdate does the move.
    /// </summary>
    public class LeanCameraMove : MonoBehaviour
    {
        public bool IgnoreStartedOverGui = true;

        public bool IgnoreIsOverGui;

        public int RequiredFingerCount;

        public float Sensitivity = 1.0f;

        public LeanScreenDepth ScreenDepth = new LeanScreenDepth { Distance = 10.0f };

        protected virtual void LateUpdate()
        {
        }
    }

    public class LeanCameraZoom : MonoBehaviour
    {
    }

    public class LeanFingerTap : MonoBehaviour
    {
    }
}
