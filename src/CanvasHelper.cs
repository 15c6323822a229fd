/*
 * Sits on the main form's canvas; isChange tells the form to lift its bottom bar.
 */
using UnityEngine;

public class CanvasHelper : MonoBehaviour
{
    public bool isChange;
}
