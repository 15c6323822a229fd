/*
 * Lays out one scroll-view item per element, reusing the content's existing children before
 * cloning the template, and hides children beyond the data count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ListExtension
{
  /// <summary>
  /// 设置滚动条数据
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="list">本地列表</param>
  /// <param name="data">生成要素列表</param>
  /// <param name="content">UI滚动列表content</param>
  /// <param name="items">预制件</param>
  public static List<Transform> SetScrollViewData<T>(this List<Transform> list, List<T> data,Transform content,GameObject items)
  {
    // The list argument is only the receiver and is replaced, so callers must use the returned
    // list. Null data returns an empty list and leaves every child as it was.
    list = new List<Transform>();
    if (data is not null)
    {
      for (int i = 0; i < data.Count; i++)
      {
        // With 2 children and 4 items, children 0 and 1 are reused and two clones are made; each
        // item is named from its element's ToString.
        if (content.childCount > i)
        {
          UtilsGameObject.SetActive(content.GetChild(i).gameObject, true);
          content.GetChild(i).gameObject.name = data[i].ToString();
          list.Add(content.GetChild(i));
        }
        else
        {
          GameObject itme2 = UtilsGameObject.Clone(items, content);
          UtilsGameObject.SetActive(itme2, true);
          itme2.name = data[i].ToString();
          list.Add(itme2.transform);
        }
      }

      // With 5 children and 3 items, children 3 and 4 are hidden but kept for later calls.
      if (data.Count < content.childCount)
      {
        for (int i = data.Count; i < content.childCount; i++)
        {
          UtilsGameObject.SetActive(content.GetChild(i), false);
        }
      }
      
    }
    return list;
  }

  /// <summary>
  /// Array overload with the same steps, using Length in place of Count.
  /// </summary>
  public static List<Transform> SetScrollViewData<T>(this List<Transform> list, T[] data, Transform content, GameObject items)
  {
    list = new List<Transform>();
    if (data is not null)
    {
      for (int i = 0; i < data.Length; i++)
      {
        if (content.childCount > i)
        {
          UtilsGameObject.SetActive(content.GetChild(i).gameObject, true);
          content.GetChild(i).gameObject.name = data[i].ToString();
          list.Add(content.GetChild(i));
        }
        else
        {
          GameObject itme2 = UtilsGameObject.Clone(items, content);
          UtilsGameObject.SetActive(itme2, true);
          itme2.name = data[i].ToString();
          list.Add(itme2.transform);
        }
      }

      if (data.Length < content.childCount)
      {
        for (int i = data.Length; i < content.childCount; i++)
        {
          UtilsGameObject.SetActive(content.GetChild(i), false);
        }
      }
    }
    return list;
  }
}
