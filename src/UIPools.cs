/*
 * Pools UI Transforms: pools lists items that are handed out and idles lists returned ones, and
 * each list keeps its items under its own parent. InitPools must run first to set both parents and
 * the prefab. GetPools reuses the oldest idle item or instantiates the prefab, and PutIdles moves
 * an item back. CreateItem takes several items at once, and IsPlaying stays true while any item is
 * out.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class UIPools : MonoBehaviour
{
    public List<Transform> pools;
    public List<Transform> idles;
    public Transform poolsTs;
    public Transform idlesTs;
    public Transform prefab;

    /// <summary>
    /// 对象池获取
    /// </summary>
    /// <returns></returns>
    public Transform GetPools()
    {
        // idles?.Count>0 is false when idles is null, so that case instantiates a new item
        // instead.
        if(idles?.Count>0)
        {
            Transform item= idles[0];
            //添加到对象池
            idles.RemoveAt(0);
            pools.Add(item);
            item.parent=poolsTs;
            item.SetActive( true);
            return item;
        }
        else
        {
            Transform item= Transform.Instantiate(prefab,poolsTs);
            pools.Add(item);
            item.SetActive( true);
            return item;
        }
    }

    /// <summary>
    /// 对象池归还
    /// </summary>
    /// <param name="item"></param>
    public void PutIdles( Transform item)
    {
        if (item!=null)
        {
            //隐藏对象
            pools.Remove(item);
            idles.Add(item);
            item.parent=idlesTs;
            item.SetActive(false);
        }
    }

    /// <summary>
    /// 初始化对象池
    /// </summary>
    public void InitPools( Transform _poolsTs,Transform _idlesTs,Transform _prefab)
    {
        // Replaces both lists, so items tracked before are forgotten rather than destroyed.
        pools=new List<Transform>();
        idles=new List<Transform>();
        poolsTs=_poolsTs;
        idlesTs=_idlesTs;
        prefab=_prefab;
    }

        /// <summary>
        /// 创建对象
        /// </summary>
        /// <param name="basePoint">起始点位置</param>
        /// <param name="num">个数</param>
    public List<Transform> CreateItem(Transform basePoint ,int num=1)
    {
        List<Transform> _items=new List<Transform> ();
        // A num of 0 or less returns an empty list.
        for (int i = 0; i < num; i++)
        {
            Transform obj = GetPools();
            obj.position = basePoint.position;
            _items.Add(obj);
        }
        return _items;
    }

    public bool IsPlaying
    {
        get
        {
            return pools.Count>0;
        }
    }

    public virtual void OnComplete(Transform item)
    {
        PutIdles(item);
    }
    public virtual void OnComplete()
    {
        // Walks backward because PutIdles removes from pools; walking forward would skip the item
        // after each removal.
        for (int i = pools.Count - 1; i >= 0; i--)
        {
            PutIdles(pools[i]);
        }
    }
}
