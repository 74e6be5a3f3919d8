/*
 * Extension and helper methods shared by the project. Several wrap the current scene's coroutine
 * and timer services so callers can schedule delayed, repeating and per-frame delegates tied to an
 * owner object, and cancel them per owner or per handle. Others read animation clip lengths, set
 * layers recursively, filter arrays, draw random index sequences, map world points to canvas
 * positions and build absolute asset paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Babybus.Evo.AssetToolkit;
using Babybus.Evo.Product;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using Babybus;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;
using Object = UnityEngine.Object;
using UnityEngine.Networking;
using Babybus.Evo.ScriptEngine;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.CharacterLearning;
using Debug = UnityEngine.Debug;

namespace Hotfix.ChineseCharacter
{
    public static partial class ChineseCharacterUtility
    {

        /// <summary>
        /// 获取动画片段长度
        /// </summary>
        /// <param name="animator"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static float GetAnimatorLength(this Animator animator, string name)
        {
            // Searches the controller's clips by exact name and returns the length of the first
            // match, or 0 when no clip has that name.
            AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;
            float time = 0;
            foreach (AnimationClip ac in clips)
            {
                if (ac.name.Equals(name))
                {
                    time = ac.length;
                    break;
                }
            }
            return time;
        }


        /// <summary>
        /// 删除自定义的所有协程
        /// </summary>
        /// <param name="refObj"></param>
        public static void RemoveAllCor(this ISObject refObj)
        {
            // Removes every coroutine registered against refObj in the current scene.
            ILRSTunnel.CurrentScene.Coroutine.RemoveAll(refObj);
        }

        /// <summary>
        /// 委托,timeout必须写在action后面
        /// </summary>
        /// <param name="refObj"></param>
        /// <param name="timeOut"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public static ITimeHandler Invoke(this ISObject refObj, float timeOut, Action action)
        {
            // The timeout is owned by refObj, so CancelAllInvoke on the same object removes it
            // along with that object's other timers.
            return ILRSTunnel.CurrentScene.Time.AddTimeout(refObj, action, timeOut);
        }

        public static void CancelAllInvoke(this ISObject refObj)
        {
            ILRSTunnel.CurrentScene.Time.RemoveAll(refObj);
        }

        /// <summary>
        /// 重复执行委托
        /// </summary>
        /// <param name="refObj"></param>
        /// <param name="action"></param>
        /// <param name="startTime">初始延迟时间</param>
        /// <param name="interval">间隔</param>
        /// <param name="actionTime">action执行时间</param>
        /// <returns></returns>
        public static List<ITimeHandler> InvokeRepeating(this ISObject refObj, Action action, float startTime = 0,
            float interval = 5, float actionTime = 0)
        {
            // The closure captures this list. At first it holds only the start timeout handle, and
            // the interval handle is appended after the first run, so cancelling before startTime
            // removes only the timeout.
            List<ITimeHandler> _actionITHandler = new List<ITimeHandler>();

            _actionITHandler.Add(Invoke(refObj, () =>
            {
                action?.Invoke();
                // Later runs are spaced by interval plus actionTime. With startTime 1, interval 5
                // and actionTime 2, the action runs at 1 second and then every 7 seconds.
                _actionITHandler.Add(ILRSTunnel.CurrentScene.Time.AddInterval(refObj, action, interval + actionTime));
            }, startTime));

            return _actionITHandler;
        }

        /// <summary>
        /// 取消重复执行委托
        /// </summary>
        /// <param name="handlers"></param>
        public static void CancelInvokeRepeating(this List<ITimeHandler> handlers)
        {
            if (handlers == null || handlers.Count == 0)
            {
                return;
            }

            // Each handle is removed from the scene timer, and the list is then cleared so that a
            // later cancel does nothing.
            for (int i = handlers.Count - 1; i >= 0 ; i--)
            {
                ILRSTunnel.CurrentScene.Time.Remove(handlers[i]);
            }

            handlers.Clear();
        }

        /// <summary>
        /// 每帧执行委托
        /// </summary>
        /// <param name="refObj"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public static ITimeHandler AddUpdate(this ISObject refObj, Action<float> action)
        {
            return ILRSTunnel.CurrentScene.Time.AddFrameLoop(refObj, action, true);
        }

        /// <summary>
        /// 取消每帧执行委托
        /// </summary>
        /// <param name="id"></param>
        public static void CancelUpdate(ITimeHandler id)
        {
            ILRSTunnel.CurrentScene.Time.Remove(id);
        }


        #region Transform相关

        /// <summary>
        /// 修改某个物体及底下子级层级,也包括隐藏的子级
        /// </summary>
        /// <param name="tf"></param>
        /// <param name="layerIntValue"></param>
        public static void ChangeLayerAll(this Transform tf, int layerIntValue)
        {
            // Passing true includes inactive children, and the result also contains tf itself, so
            // the root's layer changes too.
            var childs = tf.GetComponentsInChildren<Transform>(true);
            foreach (var ch in childs)
                ch.gameObject.layer = layerIntValue;
        }

        #endregion


        #region 数据重排

        #endregion

        /// <summary>
        /// 排除数组
        /// </summary>
        /// <param name="list"></param>
        /// <param name="exList"></param>
        /// <returns></returns>
        public static List<T> Except<T>(this T[] list, List<T> exList)
        {
            // Keeps the array's order and duplicates and drops each element found in exList.
            // Contains makes this a linear scan of exList for every element.
            List<T> _backList = new List<T>();
            for (int i = 0; i < list.Length; i++)
            {
                if (!exList.Contains(list[i]))
                {
                    _backList.Add(list[i]);
                }
            }
            return _backList;
        }

        #region 根据数据量和数组大小，非重复随机选择事件
        /// <summary>
        /// 非重复随机选择事件
        /// </summary>
        /// <param name="maxNum"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public static List<int> NoRepeatSelectEvent(int maxNum, int num)
        {
            // Returns num indices below maxNum. Whole shuffled passes of 0..maxNum-1 come first,
            // followed by num modulo maxNum distinct random indices. For maxNum 3 and num 7 that
            // is two shuffles of 0,1,2 and then one random index, seven in all. When num is at
            // most maxNum, only the distinct part is produced. A maxNum of 0 returns null.
            if (maxNum != 0)
            {
                List<int> backlist = new List<int>();                          // 原始随机数

                for (int i = 0; i < maxNum; i++) // 数组长度
                {
                    backlist.Add(i);
                }

                //非重复随机数数组
                List<int> newRandom = new List<int>();
                //重复随机数数组
                List<int> repeatRandom = new List<int>();

                int dataNum;

                if (num <= backlist.Count)
                {
                    dataNum = num;
                }
                else
                {
                    int repeatNum = num / backlist.Count;
                    dataNum = num - backlist.Count * repeatNum;
                    for (int i = 0; i < repeatNum; i++)
                    {
                        List<int> _backList = new List<int>();
                        _backList.Clear();
                        for (int j = 0; j < backlist.Count; j++)
                        {
                            _backList.Add(j);
                        }

                        // Picking a random remaining entry and removing it yields each index
                        // exactly once, in random order.
                        while (_backList.Count > 0)
                        {
                            var r = _backList[UnityEngine.Random.Range(0, _backList.Count)];
                            repeatRandom.Add(r);
                            _backList.Remove(r);
                        }
                    }
                }

                // Duplicates are drawn again until enough distinct values exist, which ends
                // because dataNum never exceeds maxNum. A negative num leaves dataNum negative, so
                // nothing is added.
                while (newRandom.Count < dataNum)
                {
                    // Random.Range with int arguments excludes the upper bound, giving values from
                    // 0 to maxNum-1.
                    var r = UnityEngine.Random.Range(0, backlist.Count);
                    if (newRandom.Count == 0)
                    {
                        newRandom.Add(r);
                    }
                    else
                    {
                        if (!newRandom.Contains(r))
                        {
                            newRandom.Add(r);
                        }
                    }
                }

                repeatRandom.AddRange(newRandom);
                return repeatRandom;
            }
            else
            {
                return null;
            }
        }

        #endregion

        #region 世界坐标转UI坐标

        /// <summary>
        /// 输入世界坐标的点，返回能让UI跟随世界点的localPostion
        /// </summary>
        /// <param name="worldPos">传入的世界坐标</param>
        /// <param name="mainCamera">场景相机</param>
        /// <param name="uiCamera">UI相机</param>
        /// <param name="canvasTF">Canvas的RectTransform组件</param>
        /// <returns></returns>
        public static Vector3 WorldPosToRectPos(Vector3 worldPos, Camera mainCamera, Camera uiCamera, RectTransform canvasTF)
        {
            //worldPos是3D场景中需要标记的点的世界坐标
            //mainCamera是场景中的主相机
            //uiCamera是UI相机
            //canvasTF是Canvas的RectTransform
            Vector2 ViewportPosition = mainCamera.WorldToScreenPoint(worldPos);
            Vector2 targetWorldPosition;

            // The scene camera projects the world point to screen pixels, which are then converted
            // into the canvas rectangle's local space through the UI camera. The projected depth
            // is dropped, and the returned z is the canvas's world z.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasTF, ViewportPosition, uiCamera, out targetWorldPosition);

            //返回能让UI跟随世界点的localPostion

            return new Vector3(targetWorldPosition.x, targetWorldPosition.y, canvasTF.transform.position.z);
        }
        #endregion

        /// <summary>
        /// 获取资源的绝对路径
        /// </summary>
        /// <param name="resKey"></param>
        /// <returns></returns>
        public static string GetAbsolutePath(string resKey)
        {
            // Application.dataPath is the base; when it does not end in Assets it is used
            // unchanged.
            string basePath = Application.dataPath.ToString();
            // In the editor, dataPath ends in "Assets". Removing it gives the project root that
            // static asset paths are relative to.
            if (basePath.EndsWith("Assets"))
            {
                basePath = basePath.Substring(0, basePath.Length - "Assets".Length);
            }

            // The static asset path for resKey is joined onto that base, and the result is logged
            // before it is returned.
            string path = Babybus.Uno.PathUtil.Build(basePath, AppCore.Res.GetStaticAssetPath(resKey));
            XPI.Log.Info($"bblog 获取资源的绝对路径：{resKey} - {path}");

            return path;
        }
    }
}
