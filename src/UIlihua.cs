/*
 * Renders a camera into a fresh RenderTexture shown on a RawImage and plays a child particle
 * effect on request.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIlihua : MonoBehaviour
{
    public Camera cam;
    public RenderTexture rt;

    public void Init(RawImage rawImage, int id = -1)
    {
        cam = GetComponent<Camera>();
        // The camera is offset by id×1000 on x and y, so cameras with different ids sit apart. The
        // default -1 lands at (-1000,-1000) and gets a 500×500 texture, while any other id gets
        // 1080×1920.
        cam.transform.position = new Vector3(id * 1000, id * 1000, 0);
        if (rt != null) rt.Release();
        if (id == -1)
        {
            rt = new RenderTexture(500, 500, 24, RenderTextureFormat.ARGB32);

        }
        else
        {
            rt = new RenderTexture(1080, 1920, 24, RenderTextureFormat.ARGB32);
        }
        
        rt.Create();
        cam.targetTexture = rt;
        rawImage.texture = rt;
    }


    public void PlayEff()
    {
        this.transform.Find("OpenEffect").GetComponent<ParticleSystem>().Play();

    }

    private void OnDestroy()
    {
        if (rt != null) rt.Release();
    }
}
