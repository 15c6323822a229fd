/*
 * Plays the sound whose id is the selected enum's integer value.
 */
using UnityEngine;
using DG.Tweening;
using Restaurant;
using Restaurant.Sound;

[AddComponentMenu("UI/UIBtnSound")]
public class UISound : MonoBehaviour
{
  public SoundExtension.Type type;

  public void OnPlay()
  {
    GameEntry.Sound.PlaySound((int)type);
  }
}
