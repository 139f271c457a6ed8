using System.Collections.Generic;
using UnityEngine;

namespace MiviRix
{
    public static class ElrovikUtils
    {
        /// <summary>
        /// Inserts or overwrites, so registering a key twice never throws.
        /// </summary>
        public static void AddOrChangeDictionaryValue<Tone, Ttwo>(this Dictionary<Tone, Ttwo> dic, Tone key, Ttwo value)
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
