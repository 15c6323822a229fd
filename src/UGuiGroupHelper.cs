/*
 * Sets up the root of a UI group: a sorting Canvas and a raycaster, stretched over its parent,
 * with sorting order DepthFactor times the group depth. Each group therefore owns a band of 10000
 * orders for its forms.
 */
using GameFramework.Resource;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;
using Object = UnityEngine.Object;

public class UGuiGroupHelper : UIGroupHelperBase
{
    public const int DepthFactor = 10000;
    private int m_Depth = 0;
    private Canvas m_CachedCanvas = null;

    public override void SetDepth(int depth)
    {
        m_Depth = depth;
        m_CachedCanvas.overrideSorting = true;
        m_CachedCanvas.sortingOrder = DepthFactor * depth;
    }

    private void Awake()
    {
        m_CachedCanvas = gameObject.GetOrAddComponent<Canvas>();
        gameObject.GetOrAddComponent<GraphicRaycaster>();
    }

    /// <summary>
    /// Applies the stored depth again in case SetDepth ran before Start, then makes the rect fill
    /// its parent with no offsets.
    /// </summary>
    private void Start()
    {
        m_CachedCanvas.overrideSorting = true;
        m_CachedCanvas.sortingOrder = DepthFactor * m_Depth;
        RectTransform rectTransform = GetComponent<RectTransform>();
        rectTransform.anchorMin = Vector2.zero;
        rectTransform.anchorMax = Vector2.one;
        rectTransform.anchoredPosition = Vector2.zero;
        rectTransform.sizeDelta = Vector2.zero;
    }
}
