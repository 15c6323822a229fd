/*
 * Scales the AudioSource pitch once at start by a random factor within plus or minus
 * randomPercent.
 */
using UnityEngine;

namespace EpicToonFX
{
    public class ETFXPitchRandomizer : MonoBehaviour
    {
        public float randomPercent = 10f;

        // Use this for initialization
        void Start()
        {
            // With the default of 10, the pitch is multiplied by a value between 0.9 and 1.1.
            transform.GetComponent<AudioSource>().pitch *= 1f + Random.Range(-randomPercent / 100, randomPercent / 100);
        }
    }
}
