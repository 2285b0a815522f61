using System.Collections.Generic;
using UnityEngine;

namespace H.Games.Slings.Utilities
{
    /// <summary>
    /// Small helpers for components, lists and score ranges.
    /// </summary>
    public static class SlingsUtils
    {
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            T component = gameObject.GetComponent<T>();
            return component ? component : gameObject.AddComponent<T>();
        }

        /// <summary>
        /// A uniformly random item.
        /// </summary>
        public static T GetRandom<T>(this IList<T> list)
        {
            return list[Random.Range(0, list.Count)];
        }

        /// <summary>
        /// At least range.x and at most range.y; a negative y means no upper limit.
        /// </summary>
        public static bool IsInRange(this int value, Vector2 range)
        {
            return value >= range.x && (range.y < 0 || value <= range.y);
        }
    }
}
