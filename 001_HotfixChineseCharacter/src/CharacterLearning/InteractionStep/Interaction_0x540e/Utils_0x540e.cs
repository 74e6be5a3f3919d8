/*
 * Static helpers for interaction 0x540e: in-place Fisher–Yates shuffles for GameObject and
 * Hou_Monkey lists, a component lookup that covers direct children only, and uniform random picks
 * from lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x540e
{
    public static class Utils_0x540e
    {
        public static List<GameObject> Shuffle(List<GameObject> list)
        {
            var n = list.Count;
            // The body runs with n from Count-1 down to 1, and int Random.Range excludes its upper
            // bound, so k falls in [0, n]; for Count 3 that gives k in {0,1,2}, then {0,1}. Lists
            // of 0 or 1 items stay unchanged, and the same list comes back.
            while (n-- > 1)
            {
                int k = UnityEngine.Random.Range(0, n + 1);
                var value = list[n];
                list[n] = list[k];
                list[k] = value;
            }
            return list;
        }

        public static List<Hou_Monkey> Shuffle(List<Hou_Monkey> list)
        {
            var n = list.Count;
            while (n-- > 1)
            {
                int k = UnityEngine.Random.Range(0, n + 1);
                var value = list[n];
                list[n] = list[k];
                list[k] = value;
            }
            return list;
        }

        public static T[] GetComponentsInFirstHierarchyChildren<T>(this Transform transform, bool includeInactive = true) where T : Component
        {
            List<T> components = new List<T>();
            // Enumerating a Transform visits only its immediate children; activeSelf checks the
            // child's own flag and ignores its parents.
            foreach (Transform childTransform in transform)
            {
                if (includeInactive || childTransform.gameObject.activeSelf)
                {
                    T component = childTransform.GetComponent<T>();
                    if (component != null)
                    {
                        components.Add(component);
                    }
                }
            }
            return components.ToArray();
        }

        public static Transform GetRandom(this List<Transform> list)
        {
            // The int Range upper bound is exclusive, so every index is equally likely; the list
            // must not be empty.
            return list[UnityEngine.Random.Range(0, list.Count)];
        }


        public static GameObject GetRandom(this List<GameObject> list)
        {
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        public static Hou_Monkey GetRandom(this List<Hou_Monkey> list)
        {
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

    }
}
