/*
 * Provides static helpers for a Unity game. Transform extensions list children, change layers,
 * reset local values, move objects along arced DOTween paths and shake UI. List and array helpers
 * shuffle, pick random subsets with or without repeats, and filter out excluded items. Other
 * helpers raycast UI through the current EventSystem, convert screen points to world points, and
 * convert between enum names and values. ToRandom, MultiRange and RepeatMultiRange draw indices
 * with UnityEngine.Random.Range and work on copies, leaving the caller's list or array unchanged.
 * RandomRemove edits its list in place. The methods share no state.
 */
using XPI;
using UnityEngine;
using DG.Tweening;
using System;
using System.Collections.Generic;
using Plane = UnityEngine.Plane;
using UnityEngine.EventSystems;

namespace Hotfix
{
    public static partial class Utility
    {
        /// <summary>
        /// 获取所有一级子物体
        /// isPositive 为 true 则为正向排列；反之则为逆序排列；
        /// </summary>
        /// <param name="tf"></param>
        /// <param name="isPositive"></param>
        /// <returns></returns>
        public static List<Transform> GetChildrenTransforms(this Transform tf, bool isPositive = true)
        {

            // Returns null, not an empty list, when tf has no children, so callers must check for
            // null. Only direct children are listed. For children A, B, C, isPositive false gives
            // C, B, A.
            if (tf.childCount == 0)
            {
                return null;
            }
            List<Transform> transformsList = new List<Transform>();
            if (isPositive)
            {
                for (int i = 0; i < tf.childCount; i++)
                {
                    transformsList.Add(tf.GetChild(i));
                }
            }
            else
            {
                for (int i = tf.childCount - 1; i >= 0; i--)
                {
                    transformsList.Add(tf.GetChild(i));
                }
            }

            return transformsList;
        }

        /// <summary>
        /// 随机打乱顺序
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static List<T> ToRandom<T>(List<T> list)
        {
            // Picks are drawn from a copy, so the caller's list is unchanged. Each pass takes a
            // random remaining item (Range's upper bound is exclusive) and removes it, so each
            // item appears once. For [1,2,3], picking index 1 leaves [1,3]. Remove drops the first
            // equal item, so duplicates still come out as often as they went in.
            List<T> newList = new List<T>(list);
            List<T> randomList = new List<T>();
            for (int i = 0; i < list.Count; i++)
            {
                T num = newList[UnityEngine.Random.Range(0, newList.Count)];
                randomList.Add(num);
                newList.Remove(num);
            }
            return randomList;
        }

        /// <summary>
        /// 从数组中随机几个数（并去除排除的数据）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list">数组</param>
        /// <param name="count">个数</param>
        /// <param name="exclude">排除的数据</param>
        /// <returns></returns>
        public static List<T> MultiRange<T>(T[] list, int count, params T[] exclude)
        {
            // exclude is a params array, so a call with no exclusions passes an empty array rather
            // than null. GetExpect then runs and returns a full copy. An explicit null keeps the
            // plain copy made above.
            List<T> newList = new List<T>(list);
            if (exclude != null)
            {
                newList = GetExpect(list, exclude);
            }
            // When no more than count items remain, all of them are returned in their original
            // order, unshuffled, and the result can be shorter than count. Example: [a,b,c,d] with
            // count 2 and exclude c leaves [a,b,d], and two of those are drawn without repeats.
            if (newList.Count <= count)
            {
                return newList;
            }
            List<T> randomList = new List<T>();
            for (int i = 0; i < count; i++)
            {
                T num = newList[UnityEngine.Random.Range(0, newList.Count)];
                randomList.Add(num);
                newList.Remove(num);
            }
            return randomList;
        }

        /// <summary>
        /// 获取数组中排除指定数据后的新列表（保持原顺序）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list">数组</param>
        /// <param name="exclude">排除的数据</param>
        /// <returns></returns>
        public static List<T> GetExpect<T>(T[] list, T[] exclude)
        {
            // Keeps the original order and any repeated items of list that are not excluded.
            // Matching uses Array.IndexOf with default equality. exclude must not be null, since
            // Array.IndexOf throws on a null array; MultiRange checks for null before calling.
            List<T> newList = new List<T>();
            for (int i = 0; i < list.Length; i++)
            {
                if (Array.IndexOf(exclude, list[i]) < 0)
                {
                    newList.Add(list[i]);
                }
            }
            return newList;
        }

        /// <summary>
        /// 从数组中随机几个数  可重复随机
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list">数组</param>
        /// <param name="count">个数</param>
        /// <returns></returns>
        public static List<T> RepeatMultiRange<T>(T[] list, int count)
        {
            if (list.Length == 0)
            {
                Log.Error("！！！去重随机数组长度为0！！！");
            }
            List<T> newList = new List<T>(list);
            List<T> randomList = new List<T>();
            // Items can repeat only when count exceeds the list length. Otherwise the else branch
            // draws count distinct items.
            if (count > newList.Count)
            {
                // 获取循环次数 
                int loopCount = count / newList.Count;
                //获取限制次数
                int limit = count % newList.Count;

                // Each full pass adds every item once, then limit distinct random items fill the
                // rest. For [a,b,c] and count 7, loopCount is 2 and limit is 1. That gives
                // a,b,c,a,b,c plus one random item, so each item appears 2 or 3 times.
                for (int i = 0; i < loopCount; i++)
                {
                    randomList.AddRange(newList);
                }

                for (int i = 0; i < limit; i++)
                {
                    T num = newList[UnityEngine.Random.Range(0, newList.Count)];
                    randomList.Add(num);
                    newList.Remove(num);
                }
                // The combined list is shuffled by repeatedly moving a random remaining item into
                // the cleared randomList. This keeps the full copies from staying in blocks.
                List<T> addList = new List<T>();
                addList.AddRange(randomList);
                randomList.Clear();
                while (addList.Count > 0)
                {
                    T num = addList[UnityEngine.Random.Range(0, addList.Count)];
                    addList.Remove(num);
                    randomList.Add(num);
                }
            }
            else
            {
                // A count equal to the length lands here and yields a shuffled permutation with no
                // repeats.
                for (int i = 0; i < count; i++)
                {
                    T num = newList[UnityEngine.Random.Range(0, newList.Count)];
                    randomList.Add(num);
                    newList.Remove(num);
                }
            }


            return randomList;
        }


        /// <summary>
        /// 集合扩展方法，判断是否含有其中某个元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public static bool IsContains<T>(this ICollection<T> list, T item)
        {
            // The result is true exactly when list.Contains(item) is true. For an empty collection
            // the loop does not run, Contains is never called, and false is returned.
            bool isCon = false;
            for (int i = 0; i < list.Count; ++i)
            {
                if (list.Contains(item))
                {
                    isCon = true;
                }
            }
            return isCon;
        }


        /// <summary>
        /// 数组转List
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="arr"></param>
        /// <returns></returns>
        public static List<T> ToList<T>(this T[] arr)
        {
            // Copies each element into a new list, so the array and the list are separate
            // containers. For an array argument, this overload is chosen over the IEnumerable one
            // below because T[] is the closer match.
            List<T> list = new List<T>();
            for (int i = 0; i < arr.Length; i++)
            {
                list.Add(arr[i]);
            }
            return list;
        }


        /// <summary>
        /// ICollection数组类型转换
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static ICollection<T> ToArray<T>(this IEnumerable<T> list)
        {
            // No copy is made: the same object is returned, typed as ICollection<T>. A sequence
            // that does not implement ICollection<T>, such as a yield iterator, throws
            // InvalidCastException here.
            return (ICollection<T>)list;
        }

        /// <summary>
        /// IEnumerable泛型接口List类型转换
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static List<T> ToList<T>(this IEnumerable<T> arr)
        {
            // Always builds a new list from arr. A null arr throws ArgumentNullException from the
            // List constructor.
            return new List<T>(arr);
        }


        #region 判断或切片或拷贝工具 

        /// <summary>
        /// 检测指定坐标点下是否有hitName的物体
        /// </summary>
        /// <param name="screenPos"></param>
        /// <param name="hitName"></param>
        /// <returns></returns>
        public static bool IsPointerHitObj(Vector2 screenPos, string hitName)
        {
            // Raycasts every UI element under screenPos through the current EventSystem. It
            // returns true on the first hit whose GameObject name contains hitName as a
            // case-sensitive substring, so Btn matches StartBtn_1.
            PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
            pointerEventData.position = screenPos;
            List<RaycastResult> uiList = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointerEventData, uiList); //获取所有射线拖拽的UGUI对象
            if (uiList.Count > 0)
            {
                for (int i = 0; i < uiList.Count; i++)
                {
                    if (uiList[i].gameObject.name.Contains(hitName))
                    {
                        return true;
                    }
                }
                return false;
            }
            else
            {
                // This branch runs only when nothing was hit, so it returns false.
                return uiList.Count > 0;
            }
        }

        public static bool IsPointerOverUIExceptMask(Vector2 screenPos)
        {
            PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
            pointerEventData.position = screenPos;
            List<RaycastResult> uiList = new List<RaycastResult>();
            // With no current EventSystem, or a disabled one, no raycast runs and the list stays
            // empty, so the result is false.
            if (null != EventSystem.current && EventSystem.current.enabled)
            {
                EventSystem.current.RaycastAll(pointerEventData, uiList); //获取所有射线拖拽的UGUI对象
                if (uiList.Count > 0)
                {
                    for (int i = 0; i < uiList.Count; i++)
                    {
                        // The first hit whose name does not end in _Mask returns true. If every
                        // hit is a _Mask object, the result is false. For example, hits Panel_Mask
                        // and Button give true, while Panel_Mask alone gives false.
                        if (!uiList[i].gameObject.name.EndsWith("_Mask"))
                        {
                            return true;
                        }
                    }
                    return false;
                }
                else
                {
                    return uiList.Count > 0;
                }
            }
            else
            {
                return uiList.Count > 0;
            }

        }

        /// <summary>
        /// 随机得到枚举类型
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T GetRandomEnumType<T>()
        {
            // Any declared value can be returned, None included, because the exclusive upper bound
            // covers the whole array. T must be an enum, or Enum.GetValues throws.
            T[] entityTypes = Enum.GetValues(typeof(T)) as T[];
            int curIndex = UnityEngine.Random.Range(0, entityTypes.Length);
            return entityTypes[curIndex];
        }

        /// <summary>
        /// 检测枚举类型是否定义了typeName类型
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="typeName"></param>
        public static bool IsDefinedEnumType<T>(string typeName)
        {
            // Compares typeName with each declared name using exact, case-sensitive equality.
            // Numeric text or a name in different case returns false. typeName must not be null.
            bool result = false;
            string[] names = Enum.GetNames(typeof(T));
            for (int i = 0; i < names.Length; i++)
            {
                if (typeName.Equals(names[i]))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 根据动画剪辑的名字，返回该剪辑的时间长度
        /// </summary>
        /// <param name="animator"></param>
        /// <param name="clipName"></param>
        /// <returns></returns>
        public static float GetClipLengthByName(Animator animator, string clipName)
        {
            // Returns 0 for a null animator or clip name and when no clip matches. Matching is by
            // substring in the controller's clip order, so Run returns the length of RunFast if
            // that clip comes first.
            if (animator == null || clipName == null)
            {
                return 0.0f;
            }
            var ac = animator.runtimeAnimatorController;
            var clips = ac.animationClips;
            for (int i = 0; i < clips.Length; i++)
            {
                if (clips[i].name.Contains(clipName))
                {
                    return clips[i].length;
                }
            }
            return 0.0f;
        }

        /// <summary>
        ///  把transform及其下面的所有子物体都切换到某一特定的layer
        /// </summary>
        /// <param name="tf"></param>
        /// <param name="layerIntValue"></param>
        public static void ChangeLayer(this Transform tf, int layerIntValue)
        {
            // GetComponentsInChildren<Transform>() includes tf and its active descendants at every
            // depth. Inactive objects are skipped because includeInactive defaults to false.
            foreach (Transform trans in tf.GetComponentsInChildren<Transform>())
            {
                trans.gameObject.layer = layerIntValue;
            }
        }

        /// <summary>
        /// 清零重置
        /// </summary>
        /// <param name="tf"></param>
        public static void Reset(this Transform tf)
        {
            // Sets local values, so the object sits at its parent's origin and takes the parent's
            // rotation and scale. World values still depend on the parent.
            tf.localPosition = Vector3.zero;
            tf.localRotation = Quaternion.identity;
            tf.localScale = Vector3.one;
        }

        /// <summary>
        /// 抛物线运动
        /// </summary>
        /// <param name="tf"></param>
        /// <param name="endPos">移动最终位置</param>
        /// <param name="rate">抛物线路径中顶部，占直线路径的比例</param>
        /// <param name="upHeight">抛物线路径中顶部点的高度偏移量</param>
        /// <param name="time">时间</param>
        /// <param name="complete">结束回调</param>
        /// <param name="pathType">PathType路径类型</param>
        public static Tween DoPathToTargetPos(this Transform tf, Vector3 endPos, float rate = 0.5f, float upHeight = 1.5f, float time = 0.5f, TweenCallback complete = null, PathType pathType = PathType.CatmullRom)
        {
            // Builds a three-point path: the current world position, a peak, and endPos. The peak
            // is start + (end - start) * rate, raised by upHeight. From (0,0,0) to (4,0,0) with
            // the defaults 0.5 and 1.5, the peak is (2,1.5,0).
            Vector3[] path = new Vector3[3];
            path[0] = tf.position;
            path[2] = endPos;
            path[1] = ((path[2] - path[0]) * rate + path[0] + Vector3.up * upHeight);
            // With the default CatmullRom path type and linear easing, the tween curves through
            // the three points. The returned Tween lets callers kill or chain it. complete runs
            // only if the tween finishes.
            Tween toPos = tf.DOPath(path, time, pathType).SetEase(Ease.Linear).OnComplete(() =>
            {
                complete?.Invoke();
            });
            return toPos;
        }

        /// <summary>
        /// 抛物线运动同时朝向目标位置
        /// </summary>
        /// <param name="tf"></param>
        /// <param name="endPos">移动最终位置</param>
        /// <param name="rate">抛物线路径中顶部，占直线路径的比例</param>
        /// <param name="upHeight">抛物线路径中顶部点的高度偏移量</param>
        /// <param name="time">时间</param>
        /// <param name="complete">结束回调</param>
        /// <param name="ease">移动的曲线类型</param>
        /// <param name="pathType">PathType路径类型</param>
        public static Tween DoPathLookToTargetPos(this Transform tf, Vector3 endPos, float rate = 0.5f, float upHeight = 1.5f, float time = 0.5f, TweenCallback complete = null, Ease ease = Ease.Linear, PathType pathType = PathType.CatmullRom)
        {
            // Uses the same peak as DoPathToTargetPos: with rate 0.5 and upHeight 1.5, it sits
            // halfway along the line and 1.5 units above it.
            Vector3[] path = new Vector3[3];
            path[0] = tf.position;
            path[2] = endPos;
            path[1] = ((path[2] - path[0]) * rate + path[0] + Vector3.up * upHeight);
            // SetLookAt(0.01f) keeps the object facing a point slightly ahead on the path, so it
            // turns along the arc. The ease argument replaces the fixed linear easing of
            // DoPathToTargetPos.
            Tween toPos = tf.DOPath(path, time, pathType).SetEase(ease).SetLookAt(0.01f).OnComplete(() =>
            {
                complete?.Invoke();
            });
            return toPos;
        }

        /// <summary>
        /// UI元素震动
        /// </summary>
        /// <param name="tf"></param>
        public static void UIShake(this Transform tf, TweenCallback callback)
        {
            // The four relative turns about local Z (+10, -20, +20, -10 degrees, over 0.03 + 0.06
            // + 0.06 + 0.03 = 0.18 s) sum to zero. Restoring the saved rotation at the end removes
            // any leftover offset before callback runs. SetTarget(tf) lets DOTween.Kill(tf) stop
            // the sequence, and then neither the restore nor callback runs.
            var rot = tf.localRotation;
            DG.Tweening.DOTween.Sequence()
                .Append(tf.DOBlendableLocalRotateBy(Vector3.forward * 10, 0.03f, RotateMode.Fast).SetEase(Ease.Linear))
                .Append(tf.DOBlendableLocalRotateBy(Vector3.forward * -20, 0.06f, RotateMode.Fast).SetEase(Ease.Linear))
                .Append(tf.DOBlendableLocalRotateBy(Vector3.forward * 20, 0.06f, RotateMode.Fast).SetEase(Ease.Linear))
                .Append(tf.DOBlendableLocalRotateBy(Vector3.forward * -10, 0.03f, RotateMode.Fast).SetEase(Ease.Linear)).AppendCallback(() =>
                {
                    tf.localRotation = rot;
                    callback?.Invoke();
                }).SetTarget(tf);
        }

        /// <summary>
        /// 根据屏幕坐标获取世界坐标 （只能2维）
        /// </summary>
        /// <param name="targetPos"></param>
        /// <param name="screenPos"></param>
        /// <param name="mainCamera"></param>
        /// <returns></returns>
        public static Vector3 ScreenPos2WorldPos(Vector3 targetPos, Vector3 screenPos, Camera mainCamera)
        {
            // Intersects the camera ray with the plane facing +Z through targetPos. A hit
            // therefore has the same z as targetPos: with targetPos.z at 5, a tap anywhere gives a
            // point on z = 5.
            float enter;
            Plane plane = new Plane(Vector3.forward, targetPos);
            Ray ray = mainCamera.ScreenPointToRay(screenPos);
            plane.Raycast(ray, out enter);
            return ray.GetPoint(enter);
        }

        /// <summary>
        /// 获取屏幕坐标转换世界坐标  用于多维坐标转换
        /// </summary>
        /// <param name="targetPos">目标点</param> 
        /// <param name="screenPos"></param>
        /// <param name="mainCamera"></param>
        /// <returns></returns>
        public static Vector3 GetScreenPos2WorldPos(Vector3 targetPos, Vector3 screenPos, Camera mainCamera)
        {
            // Places the point on the screen ray at the camera-to-target distance, so results lie
            // on a sphere around the camera rather than on a plane. A target 10 units away gives a
            // point 10 units along the ray. That point equals the target only when screenPos is
            // the target's own projection.
            float distance = Vector3.Distance(targetPos, mainCamera.transform.position);
            Ray ray = mainCamera.ScreenPointToRay(screenPos);
            return ray.GetPoint(distance);
        }

        /// <summary>
        /// 随机删除指定list中的指定数量元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="removeNum"></param>
        public static void RandomRemove<T>(this List<T> list, int removeNum)
        {
            // Edits list in place, removing one random index per step. A zero or negative
            // removeNum removes nothing. removeNum must not exceed Count, because once the list is
            // empty Range returns 0 and RemoveAt(0) throws.
            for (; removeNum > 0; removeNum--)
            {
                int removeIndex = UnityEngine.Random.Range(0, list.Count);
                list.RemoveAt(removeIndex);
            }
        }

        /// <summary>
        /// string 转换为 game Enum 类型 ,从config表格中找到string 的值 找到对应的枚举值 如 GoldType存入一个list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static List<T> ChangeStringToEnumType<T>(this List<string> list)
        {
            // Enum.Parse is case-sensitive, accepts numeric text, and throws ArgumentException for
            // an unknown name, so one bad entry stops the whole conversion. The output keeps the
            // input order.
            List<T> tmpList = new List<T>();
            for (int i = 0; i < list.Count; i++)
            {
                T type = (T)Enum.Parse(typeof(T), list[i]);
                tmpList.Add(type);
            }
            return tmpList;
        }

        /// <summary>
        /// game Enum 类型 转换为 string
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static List<string> ChangeEnumTypeToString<T>(this List<T> list)
        {
            // Enum.GetName returns null for a value that matches no declared name, so the list can
            // hold nulls. The order follows the input.
            List<string> tmpList = new List<string>();
            for (int i = 0; i < list.Count; i++)
            {
                string type = Enum.GetName(typeof(T), list[i]);
                tmpList.Add(type);
            }
            return tmpList;
        }

        /// <summary>
        /// 获取枚举值的名字列表（不包含none）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static List<string> GetEnumTypeNamesWithoutNone<T>()
        {
            // Drops only the exact, case-sensitive name None. Names come in Enum.GetNames order,
            // which follows the underlying values.
            List<string> tmpList = new List<string>();
            for (int i = 0; i < Enum.GetNames(typeof(T)).Length; i++)
            {
                string type = Enum.GetNames(typeof(T))[i];
                if (!type.Equals("None"))
                {
                    tmpList.Add(type);
                }
            }
            return tmpList;
        }

        /// <summary>
        ///  获取该枚举类的值列表（不包含none）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static List<T> GetEnumTypeValues<T>()
        {
            List<T> arr = new List<T>();
            // Works through the names rather than Enum.GetValues so that the None entry is left
            // out. Each remaining name is then parsed back into its value.
            List<string> names = GetEnumTypeNamesWithoutNone<T>();
            for (int i = 0; i < names.Count; i++)
            {
                arr.Add((T)Enum.Parse(typeof(T), names[i]));
            }
            return arr;
        }

        /// <summary>
        /// 将list<enumClass> 类型转换为 list<string>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static List<string> GetEnumTypeNameList<T>(this List<T> list)
        {
            // Each element becomes its declared name via Enum.GetName, or null when it has none.
            // The result has the same length and order as list.
            List<string> newLis = new List<string>();
            for (int i = 0; i < list.Count; i++)
            {
                T type = list[i];
                string name = Enum.GetName(typeof(T), type);
                newLis.Add(name);
            }
            return newLis;
        }

        #endregion

    }
}
