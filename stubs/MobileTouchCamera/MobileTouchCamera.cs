/*
 * Stands in for the mobile touch camera package (BitBenderGames.MobileTouchCamera), the component
 * on the island camera. There is no touch screen: a tap on a scene object arrives as
 * OnPickItem.Invoke(hit), made by the caller.
 */
using UnityEngine;
using UnityEngine.Events;

namespace BitBenderGames
{
    public class MobileTouchCamera : MonoBehaviour
    {
        public UnityEvent<RaycastHit> OnPickItem = new UnityEvent<RaycastHit>();
    }
}
