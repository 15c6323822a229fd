/*
 * Finds the task window's scroll Content and its items template object by fixed hierarchy paths,
 * for UI_Task.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TaskComponent : UGui
{
    public RectTransform Content;
    public GameObject items;
    protected override void OnInit(object userData)
    {
        base.OnInit(userData);
        Content = transform.Find("SafeArea/window/Scroll View/Viewport/Content").GetComponent<RectTransform>();
        items = transform.Find("SafeArea/window/items").gameObject;
    }
}
