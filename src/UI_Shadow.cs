/*
 * Tracks the open shadow form in a static instance: it is set on open and cleared on close only if
 * it still points to this form, so closing an older instance leaves a newer one reachable. Both
 * events are logged with the hash code to tell instances apart.
 */
using UnityGameFramework.Runtime;

public class UI_Shadow : UI_ShadowComponent
{
    static UI_Shadow _inst;
    static public UI_Shadow inst
    {
        get { return _inst; }
    }

    protected override void OnInit(object userData)
    {
        base.OnInit(userData);
    }

    public void Close()
    {
        UnityEngine.Debug.LogError("[UI_Shadow]Close " + GetHashCode());
        GameEntry.UI.CloseUIForm(UIForm);
    }

    protected override void OnOpen(object userData)
    {
        UnityEngine.Debug.LogError("[UI_Shadow]OnOpen " + GetHashCode());
        _inst = this;
        base.OnOpen(userData);
    }

    protected override void OnClose(object userData)
    {
        base.OnClose(userData);
        if (_inst == this)
        {
            _inst = null;
        }
    }

    protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
    }
}
