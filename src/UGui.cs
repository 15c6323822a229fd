/*
 * Base class for interface forms. On init it fetches the framework's event and UI components and
 * gives the form its own sorting Canvas. Whenever the framework moves the form, every canvas under
 * it is given one order built from the group depth. Subclasses can call InitPoint to get a start
 * point just past a screen edge.
 */
using UnityEngine;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;
using GameFramework.Event;


public class UGui : UIFormLogic
{
	public int OriginalDepth
	{
		get;
		private set;
	}
    private Canvas cachedCanvas;
    public EventComponent Event;
    public UIComponent UI;
    protected override void OnInit(object userData)
    {
        base.OnInit(userData);
        Event = UnityGameFramework.Runtime.GameEntry.GetComponent<EventComponent>();
        UI = UnityGameFramework.Runtime.GameEntry.GetComponent<UIComponent>();
        cachedCanvas = gameObject.GetOrAddComponent<Canvas>();
        cachedCanvas.overrideSorting = true;
        // Keeps the prefab's own sorting order so that each depth change adds to this base value
        // rather than to an order already changed.
        OriginalDepth = cachedCanvas.sortingOrder;
    }

    protected override void OnDepthChanged(int uiGroupDepth, int depthInUIGroup)
    {
        base.OnDepthChanged(uiGroupDepth, depthInUIGroup);
        // For example, group depth 2 and OriginalDepth 5 give 10000*2+5 = 20005; the position
        // inside the group is not part of the sum.
        int depth = UGuiGroupHelper.DepthFactor * uiGroupDepth + OriginalDepth;
        // Passing true includes inactive children, so canvases switched on later already carry the
        // order.
        Canvas[] canvases = GetComponentsInChildren<Canvas>(true);
        for (int i = 0; i < canvases.Length; i++)
        {
            canvases[i].sortingOrder = depth;
        }
    }
    public enum Direction
    {
        none,
        top,
        bottom,
        left,
        right
    }

    /// <summary>
    /// Screen size is halved by integer division, so a 1080-high screen with offset 100 gives (0,
    /// 640) for top; none gives the origin.
    /// </summary>
    protected Vector3 InitPoint(Direction dire, float offset)
    {
        int width = Screen.width;
        int height = Screen.height;
        switch (dire)
        {
            case Direction.top:
                {
                    return new Vector3(0, height / 2 + offset);
                }
            case Direction.bottom:
                {
                    return new Vector3(0, -(height / 2) - offset);
                }
            case Direction.left:
                {
                    return new Vector3(-(width / 2) - offset, 0);
                }
            case Direction.right:
                {
                    return new Vector3(width / 2 + offset, 0);
                }
        }
        return Vector3.zero;
    }
    protected virtual void OnApplicationPause(bool isPause)
    {

    }

    public virtual void CloseUI()
    {
        UI.CloseUIForm(UIForm);
    }
}
