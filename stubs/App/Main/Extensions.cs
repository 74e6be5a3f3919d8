// Stand-in for the shell's helper extensions on strings, lists, game objects and transforms.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = System.Random;

namespace App.Main
{
    public static class StringExtention
    {
        public static bool IsNullOrEmpty(this string s) => string.IsNullOrEmpty(s);

        public static bool IsNotNullAndEmpty(this string s) => !string.IsNullOrEmpty(s);

        /// <summary>The text as an int; defaultValue when it is no number.</summary>
        public static int ToInt(this string s, int defaultValue = 0) => int.TryParse(s, out var value) ? value : defaultValue;

        /// <summary>The text as a float (invariant culture); 0 when it is no number.</summary>
        public static float ToFloat(this string s) => float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var value) ? value : 0f;
    }

    public static class ListExtension
    {
        internal static readonly Random Rng = new Random();

        /// <summary>Shuffles the items in place.</summary>
        public static void OutOfOrder<T>(this IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = Rng.Next(i + 1);
                T t = list[i];
                list[i] = list[j];
                list[j] = t;
            }
        }

        /// <summary>Shuffles the list in place and returns it.</summary>
        public static List<T> OutOfOrder<T>(this List<T> list)
        {
            OutOfOrder((IList<T>)list);
            return list;
        }

        /// <summary>Shuffles the array in place and returns it.</summary>
        public static T[] OutOfOrder<T>(this T[] array)
        {
            OutOfOrder((IList<T>)array);
            return array;
        }

        public static void Shuffle<T>(this IList<T> list) => OutOfOrder(list);

        /// <summary>A random item; default when the list is empty.</summary>
        public static T GetRandom<T>(this IList<T> list) => list == null || list.Count == 0 ? default : list[Rng.Next(list.Count)];

        /// <summary>Up to count items from start on, as a new list.</summary>
        public static List<T> SubArray<T>(this List<T> list, int start, int count)
        {
            start = Math.Max(0, Math.Min(start, list.Count));
            return list.GetRange(start, Math.Max(0, Math.Min(count, list.Count - start)));
        }

        /// <summary>Sorts in place so that for neighbours a, b: !lessThan(b, a).</summary>
        public static void Sort<T>(IList<T> list, Func<T, T, bool> lessThan)
        {
            var items = new List<T>(list);
            items.Sort((x, y) => lessThan(x, y) ? -1 : lessThan(y, x) ? 1 : 0);
            for (int i = 0; i < items.Count; i++)
            {
                list[i] = items[i];
            }
        }
    }

    public static class ArrayExtension
    {
        public static void Shuffle<T>(IList<T> items) => ListExtension.OutOfOrder(items);
    }

    public static class GameObjectExtension
    {
        /// <summary>Sets the layer of the object, and of all its children when recursive.</summary>
        public static void SetLayer(this GameObject go, int layer, bool recursive = false)
        {
            go.layer = layer;
            if (recursive)
            {
                foreach (Transform child in go.transform)
                {
                    SetLayer(child.gameObject, layer, true);
                }
            }
        }

        public static T GetOrAddComponent<T>(this GameObject go) where T : Component
        {
            var component = go.GetComponent<T>();
            return component ? component : go.AddComponent<T>();
        }

        public static T GetOrAddComponent<T>(this Component component) where T : Component => GetOrAddComponent<T>(component.gameObject);

        /// <summary>Moves the object along an arc bent along up to target (see Babybus.CodingTools.CurveMover).</summary>
        public static void Move(this GameObject go, Vector3 target, Vector3 up, float duration, Action onComplete)
        {
            Babybus.CodingTools.CurveMover.Move(go, target, up, duration, onComplete);
        }

        /// <summary>Moves the object along an arc bent upwards to target.</summary>
        public static void Move(this GameObject go, Vector3 target, float duration, Action onComplete, float multiplier, DG.Tweening.Ease ease)
        {
            Babybus.CodingTools.CurveMover.Move(go, target, duration, onComplete, multiplier, ease);
        }

        /// <summary>True when the object is null or destroyed, as the engine's == null says.</summary>
        public static bool IsNull(this Object obj) => obj == null;

        public static void DestroySelf(this Object obj)
        {
            if (obj)
            {
                Object.Destroy(obj);
            }
        }
    }

    /// <summary>Particle effects are not simulated here: playing shows the object, stopping logs.</summary>
    public static class ParticleSystemExtension
    {
        public static void PlayEffect(this GameObject go)
        {
            go.SetActive(true);
            Debug.Log($"[Effect] play {go.name}: particles are not simulated here");
        }

        public static void StopEffect(this GameObject go, bool clear = true)
        {
            Debug.Log($"[Effect] stop {go.name}");
        }
    }

    public static class TransformExtension
    {
        /// <summary>Zero local position and rotation, unit local scale.</summary>
        public static void LocalIdentity(this Transform t)
        {
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }

        public static void SetLocalX(this Transform t, float x)
        {
            var p = t.localPosition;
            t.localPosition = new Vector3(x, p.y, p.z);
        }

        public static void SetLocalY(this Transform t, float y)
        {
            var p = t.localPosition;
            t.localPosition = new Vector3(p.x, y, p.z);
        }

        public static void SetLocalZ(this Transform t, float z)
        {
            var p = t.localPosition;
            t.localPosition = new Vector3(p.x, p.y, z);
        }

        public static void SetLocalAngleY(this Transform t, float y)
        {
            var e = t.localEulerAngles;
            t.localEulerAngles = new Vector3(e.x, y, e.z);
        }

        public static void SetWidth(this RectTransform t, float width)
        {
            t.sizeDelta = new Vector2(width, t.sizeDelta.y);
        }

        public static void SetHeight(this RectTransform t, float height)
        {
            t.sizeDelta = new Vector2(t.sizeDelta.x, height);
        }

        public static void AnchorPositionX(this RectTransform t, float x)
        {
            t.anchoredPosition = new Vector2(x, t.anchoredPosition.y);
        }

        public static void AnchorPositionY(this RectTransform t, float y)
        {
            t.anchoredPosition = new Vector2(t.anchoredPosition.x, y);
        }

        public static void AnchorPosX(this RectTransform t, float x) => AnchorPositionX(t, x);

        public static RectTransform GetRectTransform(this Component component) => component.transform as RectTransform;

        /// <summary>The T components on the direct children (not deeper), in child order.</summary>
        public static T[] GetComponentsInFirstHierarchyChildren<T>(this Component component, bool includeInactive = false)
        {
            var result = new List<T>();
            foreach (Transform child in component.transform)
            {
                if (!includeInactive && !child.gameObject.activeInHierarchy)
                {
                    continue;
                }
                var c = child.GetComponent<T>();
                if (c is Object o ? (bool)o : c != null)
                {
                    result.Add(c);
                }
            }
            return result.ToArray();
        }
    }
}
