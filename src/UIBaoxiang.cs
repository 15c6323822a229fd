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

    void Start()
    {
        info = ani.GetCurrentAnimatorStateInfo(0);
    }

    public void Init(RawImage rawImage)
    {
        cam = this.GetComponent<Camera>();
        rt = new RenderTexture(1080, 1920, 24, RenderTextureFormat.ARGB32);
        rt.Create();
        cam.targetTexture = rt;
        rawImage.texture = rt;
    }

    public void SetBaoxiangOpen()
    {
        this.transform.gameObject.SetActive(true);
        ani.SetBool("play", true);
    }

    public void SetBaoxiangIdle()
    {
        ani.SetBool("play", false);
        StartCoroutine(Delay());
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
        if (info.normalizedTime >= 1.0f)
        {
            return true;
        }

        return false;
    }
}
