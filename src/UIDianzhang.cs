/*
 * Shows one rotating 3D model at a time into a 256×256 RenderTexture viewed through a RawImage.
 * Init binds the camera to the texture. OnPlay hides the current model, then reuses a cached
 * instance for the id or loads and caches a new one. Update spins the active model around the Y
 * axis.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UIDianzhang : MonoBehaviour
{

    /// <summary>
    /// This cache of instantiated models is keyed by id, so each id is loaded only once.
    /// </summary>
    public Dictionary<int, Transform> list = new Dictionary<int, Transform>();
    public Transform nowTs;
    //基础坐标
    public Vector3 basePos = new Vector3(-0.05f, -0.8f,1.8f);
    public Vector3 baseRot = new Vector3(0, 180, 0);

    public bool CanRotatiion;
    public int nowID;
    public float speed;
    public float z;
    public Camera cam;
    public RenderTexture rt;
    void Awake()
    {
        CanRotatiion = false;
        speed = 50;
    }


    void Update()
    {
        if (CanRotatiion)
        {
            if (z > 360)
            {
                z = 0;
            }
            // z wraps to 0 only after it exceeds 360. At speed 50 a full turn takes 7.2 s, and z
            // is kept across models.
            z += Time.deltaTime * speed;
            nowTs.eulerAngles = new Vector3(baseRot.x, z, baseRot.z);
        }
    }
    public void OnPlay(int id)
    {
        OnIdle();
        nowID = id;
        // On a miss, TryGetValue sets nowTs to null until InitDianzhang assigns the new instance.
        if (list.TryGetValue(id, out nowTs))
        {
            CanRotatiion = true;
            nowTs.gameObject.SetActive(true);
        }
        else
        {
            StartCoroutine(InitDianzhang(id));
        }
    }
    public void Init(RawImage rawImage)
    {
        cam = GetComponent<Camera>();
        if (rt != null) rt.Release();
        rt = new RenderTexture(256, 256, 24, RenderTextureFormat.ARGB32);
        rt.Create();
        cam.targetTexture = rt;
        rawImage.texture = rt;
    }
    public void OnIdle()
    {
       
        if (nowTs != null)
        {
            CanRotatiion = false;
            nowTs.localPosition = basePos;
            nowTs.eulerAngles = baseRot;
            nowTs.gameObject.SetActive(false);
        }
    }
    IEnumerator InitDianzhang(int id)
    {
        // All setup runs synchronously before the yield, so the model is cached and active as soon
        // as StartCoroutine returns.
        var tmpObj = Instantiate(Resources.Load("dianzhang" + id, typeof(GameObject))) as GameObject;
        tmpObj.layer = LayerMask.NameToLayer("UIModel");
        tmpObj.transform.parent = transform;
        tmpObj.transform.localPosition = basePos;
        tmpObj.transform.eulerAngles = baseRot;
        list.Add(id, tmpObj.transform);
        nowTs = tmpObj.transform;
        CanRotatiion = true;

        yield return new WaitForFixedUpdate();
    }

    private void OnDestroy()
    {
        if (rt != null) rt.Release();
    }
}
