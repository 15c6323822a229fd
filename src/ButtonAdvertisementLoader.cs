/*
 * A MonoBehaviour whose only hook, Start, is empty.
 */
using UnityEngine;

public class ButtonAdvertisementLoader : MonoBehaviour {
    // Start is called before the first frame update
    void Start()
    {
        
    }
}
