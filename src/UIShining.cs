/*
 * Init renders this object's camera into a new 1024×1024 texture shown on one RawImage. SetActive
 * and SetIdle toggle the first child, and SetActive also plays the particle.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShining : MonoBehaviour
{
    public Camera cam;
    public RenderTexture rt;
    public ParticleSystem particle;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void Init(RawImage rawImage)
    {
        cam=GetComponent<Camera>();
        if (rt != null) rt.Release();
        rt= new RenderTexture(1024,1024,24);
        rt.Create();
        cam.targetTexture=rt;
        rawImage.texture =rt;
    }
    public void SetActive()
    {
        // Needs at least one child, or GetChild(0) throws.
        transform.GetChild(0).gameObject.SetActive(true);
        particle.Play();
    }
    public void SetIdle()
    {
        transform.GetChild(0).gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        if (rt != null) rt.Release();
    }
}
