using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ZALVALIX
{
    public static class Bool
    {
        public static bool IsPointerOverUIObject(EventSystem eventSystem) => IsPointerOverUIObject(eventSystem, Input.mousePosition);

        /// <summary>
        /// Whether a UI element lies under that screen point.
        /// </summary>
        public static bool IsPointerOverUIObject(EventSystem eventSystem, Vector2 position)
        {
            var results = new List<RaycastResult>();
            eventSystem.RaycastAll(new PointerEventData(eventSystem) { position = position }, results);
            return results.Count > 0;
        }
    }

    public static class Int
    {
        public static int clamp(int value, int min, int max) => System.Math.Clamp(value, min, max);
    }

    public static class Array
    {
        public static void forEach<T>(IEnumerable<T> items, System.Action<T> action)
        {
            foreach (var item in items) action(item);
        }
    }

    public static class PlayerPrefs
    {
        public static int GetInt(string key, int defaultValue) => UnityEngine.PlayerPrefs.GetInt(key, defaultValue);
        public static void SetInt(string key, int value) => UnityEngine.PlayerPrefs.SetInt(key, value);
    }

    /// <summary>
    /// Shows a field in the inspector without letting it be edited.
    /// </summary>
    public class ReadOnlyAttribute : System.Attribute
    {
    }

    public static class Extensions
    {
        /// <summary>
        /// The vector with the given axes replaced; a null axis keeps its value.
        /// </summary>
        public static Vector3 set(this Vector3 v, float? x = null, float? y = null, float? z = null) => new Vector3(x ?? v.x, y ?? v.y, z ?? v.z);

        public static Vector3 round(this Vector3 v) => new Vector3(v.x.round(), v.y.round(), v.z.round());

        public static float round(this float f) => Mathf.RoundToInt(f);
    }
}
