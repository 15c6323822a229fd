/*
 * The island camera's own controller, beside the mobile touch camera that takes the player's taps
 * and drags. It moves the camera onto a shop and back, pans it to a point for the tutorial, and
 * locks or frees the player's panning.
 */
using BitBenderGames;
using DG.Tweening;
using Restaurant.Game;
using UnityEngine;

public class TouchCamera : MonoBehaviour
{
    public enum TouchCameraControlState
    {
        Idle,
        FocusShop
    }

    public float moveDuration = 0.5f;

    private MobileTouchCamera m_MobileTouchCamera;
    private Vector3 m_RestorePosition;

    public TouchCameraControlState ControlState { get; private set; }

    public bool Moveable
    {
        get => m_MobileTouchCamera.enabled;
        set => m_MobileTouchCamera.enabled = value;
    }

    private void Awake()
    {
        m_MobileTouchCamera = GetComponent<MobileTouchCamera>();
    }

    public void FocusShop(Shop shop)
    {
        if (ControlState == TouchCameraControlState.Idle)
        {
            m_RestorePosition = transform.position;
        }
        ControlState = TouchCameraControlState.FocusShop;
        transform.DOMove(ViewPositionFor(shop.CachedTransform.position), moveDuration);
    }

    public void Restore()
    {
        transform.DOMove(m_RestorePosition, moveDuration).OnComplete(() => ControlState = TouchCameraControlState.Idle);
    }

    public Tween PanTo(Vector2 position)
    {
        return transform.DOMove(new Vector3(position.x, transform.position.y, position.y), moveDuration);
    }

    /// <summary>
    /// The camera position, at the camera's height and angle, from which the ground point is in the
    /// middle of the view.
    /// </summary>
    private Vector3 ViewPositionFor(Vector3 ground)
    {
        var forward = transform.forward;
        float distance = forward.y < 0 ? (transform.position.y - ground.y) / -forward.y : 0f;
        return ground - forward * distance;
    }
}
