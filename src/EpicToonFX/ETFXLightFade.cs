/*
 * Dims the Light on this object in a straight line from its starting intensity to zero over life
 * seconds, then removes the Light if killAfterLife is set.
 */
using UnityEngine;

namespace EpicToonFX
{
    public class ETFXLightFade : MonoBehaviour
    {
        [Header("Seconds to dim the light")]
        public float life = 0.2f;
        public bool killAfterLife = true;

        private Light li;
        private float initIntensity;


        void Start()
        {
            if (gameObject.GetComponent<Light>())
            {
                li = gameObject.GetComponent<Light>();
                initIntensity = li.intensity;
            }
            else
            {
                print("No light object found on " + gameObject.name);
            }
        }

        void Update()
        {
            // Checking for the Light again each frame stops any work once it is missing or has
            // been destroyed.
            if (gameObject.GetComponent<Light>())
            {
                // Taking initIntensity times deltaTime over life each frame empties it in life
                // seconds; with life 0.2 at 60 fps, each frame removes about 8.3 percent.
                li.intensity -= initIntensity * (Time.deltaTime / life);

                if (killAfterLife && li.intensity <= 0)
                {
                    Destroy(gameObject.GetComponent<Light>());
                }
            }
        }
    }
}
