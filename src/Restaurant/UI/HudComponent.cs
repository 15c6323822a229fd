/*
 * Holds the world object that UI_Game positions this HUD element above.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

namespace Restaurant.UI
{
    public class HudComponent : MonoBehaviour
    {
        public GameObject target;
    }
}
