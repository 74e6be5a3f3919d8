using System;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.Download.UI
{
    /// <summary>
    /// 图标动画数据
    /// </summary>
    public class AniIconInfo
    {
        /// <summary>
        /// 图标UI
        /// </summary>
        public Image      iconImage;
        /// <summary>
        /// 加载动画方法
        /// </summary>
        public Action<GameObject,Image> LoadAni;
        /// <summary>
        /// 图标本地地址
        /// </summary>
        public String      iconLocalPath;
        /// <summary>
        /// 动画本地地址
        /// </summary>
        public String      aniLocalPath;
        /// <summary>
        /// 图标网络地址
        /// </summary>
        public String      iconServePath;
        /// <summary>
        /// 获取图标下载地址的方法
        /// </summary>
        public Action<string,Action<string>> iconGetTargetUrl;
        /// <summary>
        /// 动画网络地址
        /// </summary>
        public String      aniServePath;
        /// <summary>
        /// 动画资源名称
        /// </summary>
        public String      aniPrefabName;
        /// <summary>
        /// 获取动画下载地址的方法
        /// </summary>
        public Action<string,Action<string>> aniGetTargetUrl;
        /// <summary>
        /// 是否替换现有图标为最新下载的图标
        /// </summary>
        public bool replaceIcon =true;
    }
}
