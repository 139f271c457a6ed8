/*
 * Small static helpers, most of them extension methods on List<T> or GameObject; the class holds
 * no state, so calls are independent and may come in any order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VelriTo {
    public static class RandomUtils {
        public static void AddMultiple<T>(this List<T> list, params T[] items) {
            list.AddRange(items);
        }

        public static void AddSubRange<T>(this List<T> list, IEnumerable<T> items, Func<T, T> change) {
            foreach (T item in items) {
                list.Add(change(item));
            }
        }

        public static void DestroyGameObjectsAndClear<T>(List<T> list) where T : Component {
            foreach (T item in list) {
                UnityEngine.Object.Destroy(item.gameObject);
            }
            // The list is cleared after the loop so it keeps no references to the destroyed
            // objects.
            list.Clear();
        }

        /// <summary>
        /// Clones template under parent, else under the template's own parent, and adds the clone to clones.
        /// </summary>
        public static T DoTheStandardCloningThing<T>(T template, List<T> clones, Transform parent = null) where T : Component {
            // A null parent falls back to the template's parent, so the clone becomes a sibling of
            // the template, or a root object if the template has none.
            T clone = UnityEngine.Object.Instantiate(template, parent != null ? parent : template.transform.parent);
            clones.Add(clone);
            return clone;
        }

        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component {
            T component = gameObject.GetComponent<T>();
            return component != null ? component : gameObject.AddComponent<T>();
        }

        /// <summary>
        /// Returns the first key that begins with typed, ignoring case, else typed unchanged.
        /// </summary>
        public static string CheckMatch(List<string> keys, string typed, out string verdict) {
            // List order decides: with keys fly and fog, typed "F" gives fly, while typed "fo"
            // gives fog.
            foreach (string key in keys) {
                if (key.StartsWith(typed, StringComparison.OrdinalIgnoreCase)) {
                    verdict = "did you mean " + key + "?";
                    return key;
                }
            }
            verdict = "no command matches " + typed;
            return typed;
        }
    }
}
