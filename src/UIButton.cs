/*
 * Shrinks the object to 90% over 0.1 s on pointer down and tweens it back to full size on pointer
 * up.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;

[AddComponentMenu("UI/UIButton")]
public class UIButton : MonoBehaviour {

  public void PointerUp()
  {
    transform.DOScale(1, 0.1f);
  }

  /// <summary>
  /// Pointer down event.
  /// </summary>
  public void PointerDown()
  {
    transform.DOScale(0.9f, 0.1f);
  }
}
