/*
 * Base class for tappable scene objects. OnClick receives the ShopGame, and objectType tells what
 * kind of object was hit.
 */
using Restaurant.Game;
using UnityEngine;

public class SceneButton : MonoBehaviour
{
    public enum GameObjectType
    {
        NONE,
        QUEUE,
        ENTER,
        SHOP,
        FIELD,
        MANAGER
    }

    public GameObjectType objectType;
    public int shopIndex = -1; // 对 SHOP,FIELD ，这个在shopGame里是作为索引来使用的

    protected GameObject CachedGameObject;

    /// <summary>
    /// Subclasses that override Awake must call base so that CachedGameObject is set.
    /// </summary>
    protected virtual void Awake()
    {
        CachedGameObject = gameObject;
    }

    protected virtual void Start()
    {
    }

    public virtual void OnClick(ShopGame game)
    {
    }
}
