/*
 * A full-screen guide blocker whose HoleMask leaves the listed RectTransforms open. Turning Block
 * off deactivates the object and empties the hole list, so the next activation starts with no
 * stale holes.
 */
using System.Collections.Generic;
using TalteNor.Components;
using UnityEngine;
using UnityEngine.Rendering;

public class UIGuideMask : MonoBehaviour
{
    [SerializeField]
    private HoleMask m_HoleMask;

    public bool Block
    {
        get
        {
            return gameObject.activeSelf;
        }
        set
        {
            gameObject.SetActive(value);

            if (!value)
            {
                ClearHole();
            }
        }
    }

    public List<RectTransform> HoleImages
    {
        get
        {
            return m_HoleMask.holeImages;
        }
    }

    /// <summary>
    /// Replaces the contents of the HoleMask's own list in place instead of assigning a new list,
    /// so the mask keeps the same list instance.
    /// </summary>
    public void SetHoleImage(List<RectTransform> holes)
    {
        HoleImages.Clear();
        HoleImages.AddRange(holes);
    }

    public void SetHoleImage(RectTransform[] holes)
    {
        HoleImages.Clear();
        HoleImages.AddRange(holes);
    }

    public void SetHoleImage(RectTransform rectTransform)
    {
        List<RectTransform> holes = new List<RectTransform>();
        holes.Add(rectTransform);
        SetHoleImage(holes);
    }

    public void ClearHole()
    {
        HoleImages.Clear();
    }
}
