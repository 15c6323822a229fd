/*
 * Flies the object along a wavy path across the screen, starting and ending 200 units off each
 * side, then updates UI_Main and hides itself.
 */
using UnityEngine;
using DG.Tweening;

public class Animation_Random : MonoBehaviour
{
    public Vector3[] vectors;
    const int num = 10;
    void Awake()
    {
        float min = -200;
        float max = Screen.width + 200;  
        float Y = transform.position.y;
        float offset = (max - min) / num;

        vectors = new Vector3[num + 1];
        for (int i = 0; i < num + 1; i++)
        {
            // Points alternate 20 below and 20 above the start height; on a 1080-wide screen the
            // span is 1480, so x steps by 148 from -200.
            vectors[i] = new Vector3(min + (i * offset), Y + (i % 2 > 0 ? 20 : -20), 0);
        }
      
    }
    public void OnRestart()
    {    
        transform.position = vectors[0];
        transform.DOPath(vectors, 10f, PathType.CatmullRom, PathMode.Full3D, num).SetEase(Ease.Linear).OnComplete(OnComplete);
    }
    public void OnComplete()
    {
        UI_Main.inst.isCD = true;
        UI_Main.inst.isOpenAward = false;
        UI_Main.inst.QiqiuBack();
        gameObject.SetActive(false);
    }
}
