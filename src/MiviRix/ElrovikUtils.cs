/*
 * Extension that inserts a dictionary entry or overwrites an existing one, so callers never hit
 * the duplicate-key exception from Add.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MiviRix
{
    public static class ElrovikUtils
    {
        public static void AddOrChangeDictionaryValue<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key, TValue value)
        {
            if (dic.ContainsKey(key))
            {
                dic[key] = value;
            }
            else
            {
                dic.Add(key, value);
            }
        }
    }
}
