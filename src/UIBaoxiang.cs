/*
 * Renders this object's camera into a new 1080x1920 render texture and hands the same texture to a
 * UI RawImage, so the camera's scene appears inside the UI. SetBaoxiangOpen sets the Animator's
 * "play" bool. SetBaoxiangIdle clears it and deactivates the object 0.5 s later, unless an open
 * call first stops that pending hide.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class UIBaoxiang : MonoBehaviour
{
    public Camera cam;
    public RenderTexture rt;
    public Animator ani;
    public AnimatorStateInfo info;
    public ParticleSystem particleSystem;
    private Coroutine m_Delay;

    void Start()
    {
        info = ani.GetCurrentAnimatorStateInfo(0);
    }

    public void Init(RawImage rawImage)
    {
        cam = this.GetComponent<Camera>();
        // Releases any earlier texture so that calling Init again does not keep the old one alive.
        if (rt != null) rt.Release();
        rt = new RenderTexture(1080, 1920, 24, RenderTextureFormat.ARGB32);
        rt.Create();
        cam.targetTexture = rt;
        rawImage.texture = rt;
    }

    public void SetBaoxiangOpen()
    {
        if (m_Delay != null) StopCoroutine(m_Delay);
        this.transform.gameObject.SetActive(true);
        ani.SetBool("play", true);
    }

    public void SetBaoxiangIdle()
    {
        ani.SetBool("play", false);
        m_Delay = StartCoroutine(Delay());
    }

    public void PlayEff()
    {
        particleSystem.Play();
    }

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(0.5f);
        this.transform.gameObject.SetActive(false);
    }

    public bool IsPlaying()
    {
        // Returns true once the layer-0 state has run at least one full cycle (normalizedTime 1.0
        // or more), and false during its first pass.
        info = ani.GetCurrentAnimatorStateInfo(0);
        if (info.normalizedTime >= 1.0f)
        {
            return true;
        }

        return false;
    }

    private void OnDestroy()
    {
        if (rt != null) rt.Release();
    }
}
