/*
 * Stores screen adaptation values that other code computes, such as aspect ratios, the scene
 * camera rect, the calculated safe area and offsets, and lets subscribers hear about resolution
 * changes. The setters only store values and raise nothing. Callers call
 * SendResolutionChangeMessage when they want OnResolutionChange subscribers told. MinAspect is
 * worked out on each read from the current scene name.
 */
using System;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 屏幕适配Proxy
    /// <para>作用：检测安全范围并适配</para>
    /// </summary>
    public class ScreenAdaptiveProxy : BaseProxy
    {
        public new const string NAME = "ScreenAdaptiveProxy";

        /// <summary>
        /// 当前屏幕宽高比
        /// </summary>
        public float CurrentAspect { get; private set; }

        /// <summary>
        /// 场景摄像机边界
        /// </summary>
        public Rect SceneCameraRect { get; private set; }

        /// <summary>
        /// 屏幕显示宽高比
        /// </summary>
        public float DisplayAspect { get; private set; }

        /// <summary>
        /// 计算出的安全区域
        /// </summary>
        public Rect CalculatedSafeArea { get; private set; }

        /// <summary>
        /// 最大宽高比
        /// </summary>
        public float MaxAspect { get; set; } = ((float)9 / 4);

        /// <summary>
        /// 最小宽高比
        /// </summary>
        public double MinAspect
        {
            get
            {
                // 1.8 for the HistoryStory scene, otherwise 4/3 (about 1.333). Both are float
                // values widened to double, so 1.8f reads back as about 1.7999999523.
                if (AppCore.Facade.sceneName.Equals(Main.AppSceneName.HistoryStory))
                {
                    return 1.8f;
                }
                return 4 / 3.0f;
            }
        }

        /// <summary>
        /// Set from outside. Nothing in this class reads either offset.
        /// </summary>
        public float UpDownOffset { get; set; }

        public float LeftRightOffset { get; set; }

        /// <summary>
        /// 分辨率改变消息
        /// </summary>
        public event Action OnResolutionChange;

        public ScreenAdaptiveProxy() : base(NAME) { }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// 设置当前宽高比
        /// </summary>
        /// <param name="aspect"></param>
        public void SetCurrentAspect(float aspect)
        {
            // Stores the value only, so subscribers hear nothing until SendResolutionChangeMessage
            // is called.
            CurrentAspect = aspect;
        }

        /// <summary>
        /// 设置场景摄像机边界
        /// </summary>
        /// <param name="rect"></param>
        public void SetSceneCameraRect(Rect rect)
        {
            SceneCameraRect = rect;
        }

        /// <summary>
        /// 发送、获得分辨率改变消息
        /// </summary>
        public void SendResolutionChangeMessage()
        {
            // Does nothing when there are no subscribers. Otherwise each handler runs at once on
            // the caller's thread, in the order it subscribed.
            OnResolutionChange?.Invoke();
        }

        /// <summary>
        /// 设置设备宽高比
        /// </summary>
        public void SetDisplayAspect(float aspect)
        {
            DisplayAspect = aspect;
        }

        /// <summary>
        /// 设置计算出的安全区域
        /// </summary>
        public void SetCalculatedSafeArea(Rect rect)
        {
            CalculatedSafeArea = rect;
        }
    }
}
