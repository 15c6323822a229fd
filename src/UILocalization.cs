/*
 * Stores a key on the object; Start does nothing with it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
[AddComponentMenu("UI/UILocalization")]
public class UILocalization : MonoBehaviour {

    public string key;

    void Start()
    {

    }
}
