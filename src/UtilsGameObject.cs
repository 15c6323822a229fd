/*
 * Null-safe activation of game objects and of the objects that carry components, and cloning of a
 * template under a parent.
 */
using UnityEngine;

public static class UtilsGameObject
{
    public static void SetActive(GameObject go, bool active)
    {
        if (go != null && go.activeSelf != active)
        {
            go.SetActive(active);
        }
    }

    public static void SetActive(this Component component, bool active)
    {
        if (component != null)
        {
            SetActive(component.gameObject, active);
        }
    }

    public static GameObject Clone(GameObject template, Transform parent)
    {
        return Object.Instantiate(template, parent);
    }
}
