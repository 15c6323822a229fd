/*
 * Spins the object every frame at rotateVector degrees per second about its own axes or the world
 * axes, as rotateSpace picks.
 */
using UnityEngine;

namespace EpicToonFX
{
    public class ETFXRotation : MonoBehaviour
    {
        [Header("Rotate axises by degrees per second")]
        public Vector3 rotateVector = Vector3.zero;

        public enum spaceEnum { Local, World }
        /// <summary>
        /// When left unset this is Local, the enum's zero value.
        /// </summary>
        public spaceEnum rotateSpace;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (rotateSpace == spaceEnum.Local)
            {
                // Multiplying by deltaTime keeps the speed in degrees per second at any frame
                // rate.
                transform.Rotate(rotateVector * Time.deltaTime);
            }

            if (rotateSpace == spaceEnum.World)
            {
                transform.Rotate(rotateVector * Time.deltaTime, Space.World);
            }

        }
    }
}
