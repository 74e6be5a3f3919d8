/*
 * Holds one content bar for each of the three play module types, sizes them all to the window
 * layer minus 320 pixels of height, and switches which bar is visible. InitGroup fills the bars
 * that have data and hides the rest. SelectContentBar shows one bar at a time, and LoadState loads
 * the bars in sequence.
 */
using Cysharp.Threading.Tasks;
using System;
using System.Collections.Generic;
using UnityEngine;
using XPI.Impl;
using static Hotfix.ChineseCharacter.AgeReading.AgeReadingProxy;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArHistoryDetailContentGroupWidget : BaseWidget
    {
        /// <summary>
        /// 当前展示区域分类
        /// </summary>
        private PlayModuleType _currentModuleType;

        private Dictionary<PlayModuleType, ArHistoryDetailContentBarWidget> _containerDic;

        protected override void Initialize()
        {
            base.Initialize();

            // Only these three types have bars, so looking up any other type throws.
            _containerDic = new Dictionary<PlayModuleType, ArHistoryDetailContentBarWidget>()
            {
                { PlayModuleType.视频, AddWidget<ArHistoryDetailContentBarWidget>(FindObject("MediaContainer", transform).transform) },
                { PlayModuleType.音频, AddWidget<ArHistoryDetailContentBarWidget>(FindObject("AudioContainer", transform).transform) },
                { PlayModuleType.绘本, AddWidget<ArHistoryDetailContentBarWidget>(FindObject("PicBookContainer", transform).transform) },
            };
            RectTransform appUI = AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer).GetComponent<RectTransform>();
            
            RectTransform containerRect = gameObject.GetComponent<RectTransform>();
            containerRect.sizeDelta = new Vector2(appUI.rect.width, appUI.rect.height - 320);
            // A 1920x1080 window layer gives a 1920x760 group at y = -320 - 760*0.5 = -700. With a
            // centred pivot, its top edge then lands 320 pixels below the anchor.
            containerRect.anchoredPosition = new Vector2(0, -320 - containerRect.sizeDelta.y * 0.5f);

            foreach (var kv in _containerDic)
            {
                kv.Value.OnInitRect(containerRect.sizeDelta);
            }
        }

        /// <summary>
        /// 初始化组
        /// </summary>
        public void InitGroup(List<PlayModuleType> showType, Dictionary<PlayModuleType, List<ReadHistoryData>> dic)
        {
            bool isShow = false;

            // Steps through every underlying enum value from 视频 to 绘本, and each must be a key of
            // _containerDic. dic must hold a list for every type in showType. Filled bars are not
            // shown here; only unfilled ones are hidden.
            for (var keyType = PlayModuleType.视频; keyType <= PlayModuleType.绘本; keyType++)
            {
                isShow = false;
                for (int i = 0;i < showType.Count;i++)
                {
                    if (keyType == showType[i])
                    {
                        
                        _containerDic[keyType].InitBar(dic[keyType]);
                        isShow = true;
                    }
                }
                if (!isShow) 
                {
                    _containerDic[keyType].HideBar();
                }
            }
        }
        /// <summary>
        /// 加载状态
        /// </summary>
        public async void LoadState()
        {
            // Bars load one after another. Because the method is async void, callers cannot await
            // it or observe when it completes.
            foreach (var kv in _containerDic)
            {
                await kv.Value.LoadState().SuppressCancellationThrow();
                if (IsDisposed || gameObject == null)
                {
                    break;
                }
            }
        }
        /// <summary>
        /// 选择容器
        /// </summary>
        public void SelectContentBar(PlayModuleType moduleType)
        {
            // Hiding before showing means that selecting the current type again leaves it visible.
            _containerDic[_currentModuleType].HideBar();
            _currentModuleType = moduleType;
            _containerDic[_currentModuleType].ShowBar();
        }


        protected ArHistoryDetailContentGroupWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }


    }
}
