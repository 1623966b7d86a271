/*
 * Provides LINQ-style helpers for GameObject hierarchies: a named child lookup, a lazy depth-first
 * Descendants sequence, and a ForEach that runs an action on each element of such a sequence.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Linq
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// The first direct child with that name, or null.
        /// </summary>
        public static GameObject Child(this GameObject origin, string name)
        {
            // Transform.Find also accepts a path such as "a/b", so name can reach below the direct
            // children.
            var child = origin.transform.Find(name);
            return child != null ? child.gameObject : null;
        }

        /// <summary>
        /// Every object below origin, depth first.
        /// </summary>
        public static IEnumerable<GameObject> Descendants(this GameObject origin)
        {
            foreach (Transform child in origin.transform)
            {
                yield return child.gameObject;
                // Each child is yielded before its subtree, and lazily. For example, A with
                // children B (which has child C) and D yields B, C, D.
                foreach (var descendant in child.gameObject.Descendants())
                {
                    yield return descendant;
                }
            }
        }

        public static void ForEach(this IEnumerable<GameObject> source, Action<GameObject> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }
    }
}
