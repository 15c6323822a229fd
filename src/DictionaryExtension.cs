/*
 * Returns the value for key, or the type's default value when the key is absent.
 */
using System.Collections.Generic;

public static class DictionaryExtension
{
  public static TValue TryGetValue<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key)
  {
    dict.TryGetValue(key, out var result);
    return result;
  }
}
