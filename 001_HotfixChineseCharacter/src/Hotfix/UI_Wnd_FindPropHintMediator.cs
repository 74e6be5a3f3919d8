/*
 * Shows a bubble holding a prop's image and moves it each frame onto the car's screen position,
 * which is held in FindPropHintProxy. On registration the bubble starts at scale zero, and the
 * mediator caches the proxy and the UI camera. It then starts loading the sprite and pops the
 * bubble in with an OutBack tween. A hide notice shrinks the bubble with InBack. LoadPropImg turns
 * the proxy's prop type and name into an asset name through LoadAssetsDataProxy, loads the sprite
 * and applies a scale set for each type.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.CodingTools;
using DG.Tweening;
using Hotfix;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using XPI;
using static XPI.Res;

namespace Hotfix.VehicleWorld
{
    public class UI_Wnd_FindPropHintMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_FindPropHintMediator";

        //View组件对应脚本
        private readonly UI_Wnd_FindPropHintView _view;
        /// <summary>
        /// Scratch output for the screen-to-local conversion in Update.
        /// </summary>
        private Vector2 _bubbleAnchoredPosition;
        private FindPropHintProxy _proxy;
        private Camera _uiCam;

        //构造函数
        public UI_Wnd_FindPropHintMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_FindPropHintView;
        }

        /// 处理界面数据
        protected override void OnRegistered()
        {
            // Scale zero is set before ShowBubble, so the 0.5 s tween grows the bubble from
            // nothing to full size.
            _view.bubbleRectTrans.localScale = Vector3.zero;
            _proxy = AppCore.Facade.GetProxy<FindPropHintProxy>("FindPropHintProxy");
            _uiCam = AppCore.UI.uiCamera;
            // LoadPropImg is async void and can return at its await. ShowBubble may therefore pop
            // in the bubble before the prop sprite has arrived.
            LoadPropImg();
            ShowBubble();
        }

        protected override void OnRemoved()
        {
            // Kills any show or hide tween still running on the bubble, so it does not keep
            // driving the transform after removal.
            DOTween.Kill(_view.bubbleRectTrans);
        }

        public override List<string> ListenNotices()
        {
            var noticeNames = new List<string>();
            noticeNames.Add("findprophintcmds_hide_bubble");
            return noticeNames;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "findprophintcmds_hide_bubble":
                    HideBubble();
                    break;
            }
        }

        public override void OnInitData()
        {

        }

        public override void OnInitWidget()
        {
        }

        #region PrivateMethod

        private void ShowBubble()
        {
            _view.bubbleRectTrans.DOScale(1, 0.5f).SetEase(Ease.OutBack);
        }

        private void HideBubble()
        {
            // Only shrinks the bubble to zero. The window stays open, and Update keeps moving the
            // bubble.
            _view.bubbleRectTrans.DOScale(0, 0.4f).SetEase(Ease.InBack);
        }

        private void Update()
        {
            // Converts the car's screen point into a point local to the window rect, through the
            // UI camera. The result becomes the bubble's anchoredPosition each time this runs.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(_view.wndRectTrans, _proxy.carScreenPos,
                _uiCam, out _bubbleAnchoredPosition);
            _view.bubbleRectTrans.anchoredPosition = _bubbleAnchoredPosition;
        }

        private async void LoadPropImg()
        {
            string assetsName = string.Empty;
            var loadAssetsProxy = AppCore.Facade.GetProxy<LoadAssetsDataProxy>("LoadAssetsDataProxy");
            // Scale 1.25 is the default and is kept by brush, stamp, spray and decal. Tools and
            // car shells use 0.75, truck shells 0.7 and wheels 0.85.
            float scale = 1.25f;
            // Each case parses propName into the matching LoadAssetsDataProxy enum. Enum.Parse is
            // case-sensitive here and throws ArgumentException if the name is not a member of that
            // enum.
            switch (_proxy.propType)
            {
                case MapItemProxy.AllPropType.工具:
                    assetsName =
                        loadAssetsProxy.GetUIToolAssetsName(
                            (LoadAssetsDataProxy.ToolType)Enum.Parse(typeof(LoadAssetsDataProxy.ToolType),
                                _proxy.propName));
                    scale = 0.75f;
                    break;
                case MapItemProxy.AllPropType.刷子:
                    assetsName =
                        loadAssetsProxy.GetUIBrushAssetName(
                            (LoadAssetsDataProxy.BrushType)Enum.Parse(typeof(LoadAssetsDataProxy.BrushType),
                                _proxy.propName));
                    break;
                case MapItemProxy.AllPropType.卡车车壳:
                    assetsName =
                        loadAssetsProxy.GetUITruckShellAssetsName(
                            (LoadAssetsDataProxy.TruckShellType)Enum.Parse(
                                typeof(LoadAssetsDataProxy.TruckShellType), _proxy.propName));
                    scale = 0.7f;
                    break;
                case MapItemProxy.AllPropType.印章:
                    assetsName =
                        loadAssetsProxy.GetUIStampAssetName((LoadAssetsDataProxy.StampType)Enum.Parse(
                            typeof(LoadAssetsDataProxy.StampType), _proxy.propName));
                    break;
                case MapItemProxy.AllPropType.喷漆:
                    assetsName =
                        loadAssetsProxy.GetUISprayAssetName((LoadAssetsDataProxy.SprayType)Enum.Parse(
                            typeof(LoadAssetsDataProxy.SprayType), _proxy.propName));
                    break;
                case MapItemProxy.AllPropType.小汽车车壳:
                    assetsName =
                        loadAssetsProxy.GetUICarShellAssetsName(
                            (LoadAssetsDataProxy.CarShellType)Enum.Parse(typeof(LoadAssetsDataProxy.CarShellType),
                                _proxy.propName));
                    scale = 0.75f;
                    break;
                case MapItemProxy.AllPropType.贴纸:
                    assetsName =
                        loadAssetsProxy.GetUIDecalAssetName((LoadAssetsDataProxy.DecalType)Enum.Parse(
                            typeof(LoadAssetsDataProxy.DecalType), _proxy.propName));
                    break;
                case MapItemProxy.AllPropType.车轮:
                    assetsName =
                        loadAssetsProxy.GetUIWheelAssetsName(
                            (LoadAssetsDataProxy.WheelType)Enum.Parse(typeof(LoadAssetsDataProxy.WheelType),
                                _proxy.propName));
                    scale = 0.85f;
                    break;
            }

            var resManagerProxy = AppCore.Facade.GetProxy<ResManagerProxy>("ResManagerProxy");
            // The load goes through the map resource manager, not AppCore.Res, and the sprite is
            // read from Result.
            var propImg = await  resManagerProxy.mapResManager.LoadAsync<Sprite>(assetsName);
            // The window may have closed during the await. In that case the method returns without
            // touching the view.
            if (Destroyed) return;
            if (propImg != null)
            {
                _view.propImg.sprite = propImg.Result;
                // SetNativeSize sizes the Image to the sprite before the type scale is applied.
                // For example, a 200x200 wheel sprite ends up drawn at 170x170.
                _view.propImg.SetNativeSize();
                _view.propImg.transform.localScale = Vector3.one * scale;
            }
        }
        #endregion
    }
}
