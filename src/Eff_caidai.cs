/*
 * Spawns a burst of confetti through the UIPools base and gives each piece a random icon_caidai
 * sprite and its own flight. It runs callBack once the last piece has been handed back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 彩带
/// </summary>
public class Eff_caidai : UIPools
{
    public string img = "icon_caidai";

    /// <summary>
    ///偏移量 offsetY 飞行高度上偏移值 图片代号
    /// </summary>
    public Vector2 offset;
    /// <summary>
    /// 运动时间
    /// </summary>
    public float offsetT;
    /// <summary>
    /// 创建物体表
    /// </summary>
    public List<Transform> list;

    public System.Action callBack;

    /// <summary>
    /// 创建
    /// </summary>
    /// <param name="_pos"></param>
    /// <param name="_offset"></param>
    /// <param name="_num"></param>
    public void Create(Transform _pos, Vector2 _offset, int _num, float _offsetY = 0,float _offsetT = 0.04f)
    {
        offsetT = _offsetT;
        offset = _offset;
        list = CreateItem(_pos, _num);
        for (int i = 0; i < list.Count; i++)
        {
            // Sprite names end in 1 to 10 because the integer Random.Range excludes 11. They come
            // from the shared atlas, so UILoadSprite must already be awake.
            list[i].GetComponent<UnityEngine.UI.Image>().sprite = UILoadSprite.inst.GetSprite(img + Random.Range(1, 11));
            list[i].GetComponent<Animation_caidai>().Init(offset, offsetT, _offsetY);
        }
    }

    private void Start()
    {
        list = new List<Transform>();
        offsetT = 0.04f;
    }

    public override void OnComplete(Transform item)
    {
        // Each landed piece goes back to the base first. callBack fires only when the base then
        // reports that nothing is still playing.
        base.OnComplete(item);
        if (!IsPlaying)
        {
            if (callBack != null)
                callBack();
        }
    }
}
