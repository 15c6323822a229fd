/*
 * Flipbook animator that swaps the Image sprite through list every 0.05 s, wrapping to the start.
 * Enabling it restarts from the first sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Animation_manager : MonoBehaviour
{
    public Image ani;
    public List<Sprite> list;
    public int index;
    public bool isPlay;
    public float cd;
    public float timeCD;

    private void Start()
    {
        cd = 0.05f;
        timeCD = 0;
    }
    // Update is called once per frame
    void Update()
    {
        timeCD += Time.deltaTime;

        if (timeCD > cd)
        {
            index += 1;
            if (index >= list.Count)
            {
                index = 0;
            }

            // list must be non-empty. Since index is incremented first, the first swap after
            // enabling shows list[1].
            ani.sprite = list[index];
            timeCD = 0;

        }
    }
    private void OnEnable()
    {
        index = 0;
        timeCD=0;
    }
}
