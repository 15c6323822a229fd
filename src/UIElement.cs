/*
 * Holds a component name and a class name, defaulting to GameObject; it has no behaviour.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class UIElement : MonoBehaviour
{
    public string ComponentName;

    public string ComponentClassName = "GameObject";

}
