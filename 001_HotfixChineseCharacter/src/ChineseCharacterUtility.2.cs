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
    public static class ChineseCharacterUtility
    {
        /// <summary>
        /// 点击UI
        /// </summary>
        /// <returns></returns>
        public static bool IsPointerOverUIObject()
        {
            // Only the first touch is checked. Input.GetTouch throws when there is no touch, such
            // as with mouse input, so the method then returns false.
            PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
            try
            {
                eventDataCurrentPosition.position = Input.GetTouch(0).position;
            }
            catch (Exception e)
            {
                //鼠标点击时，使用
                return false;
            }
            List<RaycastResult> results = new List<RaycastResult>();

            if (EventSystem.current)
            {
                EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
            }

            for (int i = 0; i < results.Count; i++)
            {
                // Only hits on the UI layer count; raycast hits on other layers are ignored.
                if (results[i].gameObject.layer == (int)ChineseCharacterLayer.UI)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 获取动画片段长度
        /// </summary>
        /// <param name="animator"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static float GetAnimatorLength(Animator animator, string name)
        {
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
        /// 开启自定义协程
        /// </summary>
        /// <param name="cor"></param>
        /// <returns></returns>
        [Obsolete("use StartCor(ISObject refObj, IEnumerator cor) instead")]
        public static CoroutineID StartCor(IEnumerator cor)
        {
            // Ties the coroutine to the current scene object, so it is stopped together with that
            // scene.
            return ILRSTunnel.CurrentScene.Coroutine.Add((SObject)ILRSTunnel.CurrentScene, cor);
        }

        public static CoroutineID StartCor(ISObject refObj, IEnumerator cor)
        {
            return ILRSTunnel.CurrentScene.Coroutine.Add(refObj, cor);
        }


        /// <summary>
        /// 关闭自定义协程
        /// </summary>
        /// <param name="id"></param>
        public static void RemoveCor(CoroutineID id)
        {
            ILRSTunnel.CurrentScene.Coroutine.Remove(id);
        }

        /// <summary>
        /// 删除自定义的所有协程
        /// </summary>
        /// <param name="refObj"></param>
        public static void RemoveAllCor(ISObject refObj)
        {
            ILRSTunnel.CurrentScene.Coroutine.RemoveAll(refObj);
        }

        /// <summary>
        /// 委托
        /// </summary>
        /// <param name="refObj"></param>
        /// <param name="action"></param>
        /// <param name="timeOut"></param>
        /// <returns></returns>
        public static ITimeHandler Invoke(ISObject refObj, Action action, float timeOut)
        {
            return ILRSTunnel.CurrentScene.Time.AddTimeout(refObj, action, timeOut);
        }

        /// <summary>
        /// 委托,timeout必须写在action后面
        /// </summary>
        /// <param name="refObj"></param>
        /// <param name="timeOut"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public static ITimeHandler Invoke(ISObject refObj, float timeOut, Action action)
        {
            return ILRSTunnel.CurrentScene.Time.AddTimeout(refObj, action, timeOut);
        }

        /// <summary>
        /// 取消指定委托  这里使用的id是Invoke()的返回值
        /// </summary>
        /// <param name="id"></param>
        public static void CancelInvoke(ITimeHandler id)
        {
            ILRSTunnel.CurrentScene.Time.Remove(id);
        }

        public static void CancelAllInvoke(ISObject refObj)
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
        public static List<ITimeHandler> InvokeRepeating(ISObject refObj, Action action, float startTime = 0,
            float interval = 5, float actionTime = 0)
        {
            List<ITimeHandler> _actionITHandler = new List<ITimeHandler>();

            _actionITHandler.Add(Invoke(refObj, () =>
            {
                action?.Invoke();
                _actionITHandler.Add(ILRSTunnel.CurrentScene.Time.AddInterval(refObj, action, interval + actionTime));
            }, startTime));

            return _actionITHandler;
        }

        /// <summary>
        /// 取消重复执行委托
        /// </summary>
        /// <param name="handlers"></param>
        public static void CancelInvokeRepeating(List<ITimeHandler> handlers)
        {
            if (handlers == null || handlers.Count == 0)
            {
                return;
            }

            // Removes every handle in reverse order, then empties the list so it cannot be
            // cancelled twice.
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
        public static ITimeHandler AddUpdate(ISObject refObj, Action<float> action)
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
        /// 修改某个物体及底下子级层级
        /// </summary>
        /// <param name="tf"></param>
        /// <param name="layerIntValue"></param>
        public static void ChangeLayer(this Transform tf, int layerIntValue)
        {
            var childs = tf.GetComponentsInChildren<Transform>();
            foreach (var ch in childs)
                ch.gameObject.layer = layerIntValue;
        }

        /// <summary>
        /// 修改某个物体及底下子级层级,也包括隐藏的子级
        /// </summary>
        /// <param name="tf"></param>
        /// <param name="layerIntValue"></param>
        public static void ChangeLayerAll(this Transform tf, int layerIntValue)
        {
            // Passing true also reaches inactive children, which ChangeLayer skips.
            var childs = tf.GetComponentsInChildren<Transform>(true);
            foreach (var ch in childs)
                ch.gameObject.layer = layerIntValue;
        }

        #endregion


        #region 数据重排

        /// <summary>
        /// 随机重排数组中数据的顺序
        /// </summary>
        /// <param name="list">数组</param>
        /// <returns>同一个数组，但是顺序重新打乱</returns>
        public static T[] OutOfOrder<T>(params T[] list)
        {            
            if (list == null ) return list;
            for (var i = 0; i < list.Length; i++)
            {
                int random = UnityEngine.Random.Range(0, i + 1);
                T temp = list[i];
                list[i] = list[random];
                list[random] = temp;
            }
            return list;
        }
        public static void OutOfOrder<T>(List<T> list)
        {
            if (list == null) return;
            for (var i = 0; i < list.Count; i++)
            {
                int random = UnityEngine.Random.Range(0, i + 1);
                T temp = list[i];
                list[i] = list[random];
                list[random] = temp;
            }
        }

        #endregion

        /// <summary>
        /// 排除数组
        /// </summary>
        /// <param name="list"></param>
        /// <param name="exList"></param>
        /// <returns></returns>
        public static List<T> Except<T>(T[] list, List<T> exList)
        {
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

                        while (_backList.Count > 0)
                        {
                            var r = _backList[UnityEngine.Random.Range(0, _backList.Count)];
                            repeatRandom.Add(r);
                            _backList.Remove(r);
                        }
                    }
                }

                // Draws until dataNum distinct values are found. This ends because dataNum is
                // never more than maxNum.
                while (newRandom.Count < dataNum)
                {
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
            string basePath = Application.dataPath.ToString();
            // In the editor, dataPath ends in "Assets". Removing it gives the project root that
            // static asset paths are relative to. Replace removes every "Assets" in the path, not
            // only the last one.
            if (basePath.EndsWith("Assets"))
            {
                basePath = basePath.Replace("Assets", "");
            }

            string path = Babybus.Uno.PathUtil.Build(basePath, AppCore.Res.GetStaticAssetPath(resKey));
            XPI.Log.Info($"bblog 获取资源的绝对路径：{resKey} - {path}");

            return path;
        }
    }
}
