/*
 * A MonoBehaviour whose Start and Update hooks are empty.
 */
using UnityEngine;

public class PEDestoryTimed : MonoBehaviour {
    void Start () {
	
    }
	
    void Update () {
	
    }
}
