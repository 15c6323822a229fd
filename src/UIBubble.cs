/*
 * Renders this object's camera into a 1024×1024 render texture shown on two RawImages, and runs
 * one particle effect that two separate flags, jingliren and cuxiao, can each request.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBubble : MonoBehaviour
{
    public Camera cam;
    public RenderTexture rt;
    public ParticleSystem particle;
    public bool jingliren;
    public bool cuxiao;
    // Start is called before the first frame update
    void Start()
    {
        jingliren=false;
        cuxiao=false;
    }
    public void Init(RawImage rawImage1,RawImage rawImage2)
    {
        cam=GetComponent<Camera>();
        // Releases the previous texture before making a new one, so calling Init again does not
        // leave the old one allocated.
        if (rt != null) rt.Release();
        rt= new RenderTexture(1024,1024,24);
        rt.Create();
        cam.targetTexture=rt;
        rawImage1.texture =rt;
        rawImage2.texture =rt;
    }

    public void SetActiveJingliren()
    {
       // The flag is set even when the particle is already running, because the idle methods check
       // both flags.
       jingliren=true;
       if(particle.gameObject.activeSelf)
       {
        return;
       }
        particle.gameObject.SetActive(true);
        particle.Play();
    }
    public void SetActiveCuxiao()
    {
       cuxiao=true;
       if(particle.gameObject.activeSelf)
       {
        return;
       }
        particle.gameObject.SetActive(true);
        particle.Play();
    }
    public void SetIdleJingliren()
    {
        jingliren=false;
        // The particle turns off only when neither flag is still set: with both set,
        // SetIdleJingliren leaves it running until SetIdleCuxiao clears the other.
        if(!jingliren&&!cuxiao)
        {
            particle.gameObject.SetActive(false);
        }
    }
    public void SetIdleCuxiao()
    {
        cuxiao=false;
         if(!jingliren&&!cuxiao)
        {
            particle.gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        if (rt != null) rt.Release();
    }
}
