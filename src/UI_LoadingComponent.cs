/*
 * Caches the loading screen's background rect, role and logo objects and shadow tween by fixed
 * paths under SafeArea; UI_Loading uses them after calling this OnInit.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LoadingComponent : UGui
{
    public RectTransform BG;
    public GameObject Role;
    public GameObject logo;
    public DG.Tweening.DOTweenAnimation Shadow;

    protected override void OnInit(object userData)
    {
        base.OnInit(userData);

        BG = transform.Find("SafeArea/BG").GetComponent<RectTransform>();
        Role = transform.Find("SafeArea/Role").gameObject;
        logo = transform.Find("SafeArea/logo").gameObject;
        Shadow = transform.Find("SafeArea/Shadow").GetComponent<DG.Tweening.DOTweenAnimation>();
    }
}
