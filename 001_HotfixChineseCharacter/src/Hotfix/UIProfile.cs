using System;
using App.Common;
using static Hotfix.AppCore;
using Babybus.CodingTools;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix
{
    /// <summary>
    /// 窗口配置信息类
    /// </summary>
    public class UIProfile
    {
        /// <summary>
        /// 路径
        /// </summary>
        public string assetName;
        
        /// <summary>
        /// 配置
        /// </summary>
        public UISchema schema;
        
        /// <summary>
        /// 类型
        /// </summary>
        public Type viewClass;
        
        /// <summary>
        /// 视图对象
        /// </summary>
        public WindowView view;
        
        /// <summary>
        /// 绑定脚本
        /// </summary>
        public ViewBinder binder;
        
        /// <summary>
        /// 操作对象
        /// </summary>
        public GameObject uiObj;
        
        /// <summary>
        /// 遮罩对象
        /// </summary>
        public GameObject maskObj;
        
        /// <summary>
        /// 遮罩类型
        /// </summary>
        public UIMaskType uiMaskType;
        
        /// <summary>
        /// 是否可以响应安卓的back按钮
        /// </summary>
        public bool CanAndroidBack = true;
        
        /// <summary>
        /// 是否播放关闭窗口的UiAni
        /// </summary>
        public bool IsAniCloseing = false;
        
        /// <summary>
        /// 是否跳过UiAni关闭该窗口
        /// </summary>
        public bool IsClosePopView = false;
    }
}
