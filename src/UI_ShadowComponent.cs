/*
 * Caches the loading child under SafeArea when the shadow form initializes.
 */
using UnityEngine;

public class UI_ShadowComponent : UGui
{
    public GameObject loading;
    protected override void OnInit(object userData)
    {
        base.OnInit(userData);
        loading = transform.Find("SafeArea/loading").gameObject;
    }
}
