/*
 * Drives the guide window from notices. It shows a pointing finger for clicks, a looping moving
 * finger for drags and paths, and a mask through GuideMaskWidget. HandleNotices sends each name
 * listed in ListenNotices to a helper and picks the overload from the number of args. World
 * positions go through the scene camera to screen points and back through the UI camera, and the
 * finger keeps its own z. Only one drag or path tween is kept, and starting another kills the old
 * one. HideGuide kills it and hides both fingers and the mask.
 */
using App.Main;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// 指引Mediator
    /// </summary>
    public class UI_Wnd_GuideMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_GuideMediator";
        /// <summary>
        /// The as-cast gives null when the component is not a UI_Wnd_GuideView.
        /// </summary>
        private readonly UI_Wnd_GuideView _view;

        /// <summary>
        /// 指引动画
        /// </summary>
        private Tween _guideTween;
        /// <summary>
        /// 场景相机
        /// </summary>
        private Camera _sceneCamera;
        /// <summary>
        /// UI相机
        /// </summary>
        private Camera _uiCamera;
        /// <summary>
        /// 指引遮罩小部件
        /// </summary>
        private GuideMaskWidget _guideMaskWidget;

        public UI_Wnd_GuideMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_GuideView;
        }

        /// <summary>
        /// If the proxy is missing, the scene camera stays null until a set_scene_camera notice
        /// supplies one. World-position guides need it.
        /// </summary>
        protected override void OnRegistered()
        {
            // 获取场景相机
            var sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            if (sceneCameraProxy != null)
            {
                _sceneCamera = sceneCameraProxy.SceneCamera;
            }
            // 获取UI相机
            _uiCamera = AppCore.UI.UICamera;
        }
        
        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// Every name here must have a matching case in HandleNotices, or the notice is received
        /// and ignored.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var notices = new List<string>();
            notices.Add("guidecmds_set_scene_camera");
            notices.Add("guidecmds_show_click_guide");
            notices.Add("guidecmds_show_click_guide_with_camera");
            notices.Add("guidecmds_show_drag_guide");
            notices.Add("guidecmds_show_drag_guide_from_middle");
            notices.Add("guidecmds_show_drag_guide_path");
            notices.Add("guidecmds_show_mask_guide");
            notices.Add("guidecmds_show_mask_guide_without_color");
            notices.Add("guidecmds_hide_guide");
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "guidecmds_set_scene_camera":
                {
                    // Only later conversions use the new camera. Guides already on screen keep
                    // their positions.
                    _sceneCamera = (Camera)args[0];
                    break;
                }
                case "guidecmds_show_click_guide":
                {
                    // One arg gives a world position. Two add isScreenPosition. Three also add the
                    // effect flag, for example {pos, true, false} puts the finger at screen x,y
                    // without the effect.
                    switch (args.Length)
                    {
                        case 2:
                            ShowClickGuide((Vector3)args[0], (bool)args[1]);
                            break;
                        case 3:
                            ShowClickGuide((Vector3)args[0], (bool)args[1], (bool)args[2]);
                            break;
                        default:
                            ShowClickGuide((Vector3)args[0], false);
                            break;
                    }

                    break;
                }
                case "guidecmds_show_click_guide_with_camera":
                {
                    // Converts through the given camera instead of the scene camera and leaves the
                    // click effect untouched.
                    ShowClickGuide((Vector3)args[0], (Camera)args[1]);
                    break;
                }
                case "guidecmds_show_drag_guide":
                {
                    // Two args give start and end. Three add isScreenPos. Four or more also add
                    // the duration in seconds. Any args past the fourth are ignored.
                    if (args.Length > 3)
                    {
                        ShowDragGuide((Vector3)args[0], (Vector3)args[1], (bool)args[2], (float)args[3]);
                    }
                    else if (args.Length > 2)
                    {
                        ShowDragGuide((Vector3)args[0], (Vector3)args[1], (bool)args[2]);
                    }
                    else
                    {
                        ShowDragGuide((Vector3)args[0], (Vector3)args[1]);
                    }

                    break;
                }
                case "guidecmds_show_drag_guide_from_middle":
                {
                    // Uses the same arg layout as the drag guide: middle, side, isScreenPos,
                    // duration.
                    if (args.Length > 3)
                    {
                        ShowDragGuideFromMiddle((Vector3)args[0], (Vector3)args[1], (bool)args[2], (float)args[3]);
                    }
                    else if (args.Length > 2)
                    {
                        ShowDragGuideFromMiddle((Vector3)args[0], (Vector3)args[1], (bool)args[2]);
                    }
                    else
                    {
                        ShowDragGuideFromMiddle((Vector3)args[0], (Vector3)args[1]);
                    }

                    break;
                }
                case "guidecmds_show_drag_guide_path":
                {
                    // One arg gives only the points, two add the duration, and three add the
                    // PathType. Any other count, such as four, falls back to points only.
                    switch (args.Length)
                    {
                        case 2:
                            ShowPathGuide((Vector3[])args[0],(float)args[1]);
                            break;
                        case 3:
                            ShowPathGuide((Vector3[])args[0], (float)args[1], (PathType)args[2]);
                            break;
                        default:
                            ShowPathGuide((Vector3[])args[0]);
                            break;
                    }
                 
                    break;
                }
                case "guidecmds_show_mask_guide":
                {
                    // Both the position and the size must be present.
                    ShowGuideMask((Vector3)args[0], (float)args[1]);
                    break;
                }
                case "guidecmds_show_mask_guide_without_color":
                {
                    ShowGuideMaskWithoutColor((Vector3)args[0], (float)args[1]);
                    break;
                }
                case "guidecmds_hide_guide":
                {
                    HideGuide();
                    break;
                }
            }
        }

        public override void OnInitData()
        {
            // The mask helpers return early while the widget is null, so it is built here.
            InitGuideMask();

            // On TV only the finger image is hidden. Click guides still switch on ClickFinger and
            // its effect.
            if (ChineseCharacterUtility.IsTV())
            {
                if (_view.ClickFingerImage != null)
                {
                    _view.ClickFingerImage.enabled = false;
                }
            }
        }

        public override void OnInitWidget()
        {
        }

        /// <summary>
        /// 屏幕点击OK
        /// </summary>
        /// <param name="pos"></param>
        private void ShowClickGuide(Vector3 pos, bool isScreenPosition = false, bool isShowGuideEffect = true)
        {
            if (isScreenPosition)
            {
                // Screen input keeps its x,y as they are. Only the finger's own z is kept.
                _view.ClickFinger_Trans.position = new Vector3(pos.x, pos.y,_view.ClickFinger_Trans.position.z);
            }
            else
            {
                var screenPoint = _sceneCamera.WorldToScreenPoint(pos) - Vector3.one * 0.5f; //没有理，就是感受，有些位置计算出来不对，这个是Z值不对（体现在大小不对），减去0.5f会变得更合理，但还是没有资料详细怎么看
                // The finger's z is used as the depth for ScreenToWorldPoint. The result's z is
                // then replaced again so the finger never moves in depth.
                screenPoint.z = _view.ClickFinger_Trans.position.z;
                var worldPoint = _uiCamera.ScreenToWorldPoint(screenPoint);
                _view.ClickFinger_Trans.position = new Vector3(worldPoint.x, worldPoint.y, _view.ClickFinger_Trans.position.z);
            }

            _view.ClickFinger.SetActive(true);
            var effect = _view.ClickFingerEffect;
            // Hiding first clears an effect left by an earlier call when this call asks for none.
            EffectManager.HideHolders(effect.name, effect);
            if (isShowGuideEffect)
            {
                EffectManager.ShowHolders(effect.name, effect);
            }
        }
        
        private void ShowClickGuide(Vector3 pos, Camera cam)
        {
            var screenPoint = cam.WorldToScreenPoint(pos) - Vector3.one * 0.5f; //没有理，就是感受，有些位置计算出来不对，这个是Z值不对（体现在大小不对），减去0.5f会变得更合理，但还是没有资料详细怎么看
            screenPoint.z = _view.ClickFinger_Trans.position.z;
            var worldPoint = _uiCamera.ScreenToWorldPoint(screenPoint);
            _view.ClickFinger_Trans.position = new Vector3(worldPoint.x, worldPoint.y, _view.ClickFinger_Trans.position.z);
            
            _view.ClickFinger.SetActive(true);
        }

        /// <summary>
        /// 显示拖动指引
        /// </summary>
        /// <param name="startPos"></param>
        /// <param name="endPos"></param>
        /// <param name="isScreenPos"></param>
        private void ShowDragGuide(Vector3 startPos, Vector3 endPos, bool isScreenPos = false, float time = 1.2f)
        {
            // Killing the old tween stops two loops from moving the same finger.
            if (_guideTween != null && _guideTween.IsActive())
            {
                _guideTween.Kill();
            }

            if (isScreenPos)
            {
                startPos.z = _view.DragFinger_Trans.position.z;
                endPos.z = _view.DragFinger_Trans.position.z;
            }
            else
            {
                // The same scene-to-UI round trip as the click guide, without the 0.5 offset.
                startPos = _sceneCamera.WorldToScreenPoint(startPos);
                startPos.z = _view.DragFinger_Trans.position.z;
                startPos = _uiCamera.ScreenToWorldPoint(startPos);
                startPos.z = _view.DragFinger_Trans.position.z;
                endPos = _sceneCamera.WorldToScreenPoint(endPos);
                endPos.z = _view.DragFinger_Trans.position.z;
                endPos = _uiCamera.ScreenToWorldPoint(endPos);
                endPos.z = _view.DragFinger_Trans.position.z;
            }

            _view.DragFinger_Trans.position = startPos;
            // Each cycle waits 0.2 s and then moves linearly over time, so time 1.2 gives 1.4 s
            // per cycle. The finger jumps back to the start at each loop.
            _guideTween = DOTween.Sequence().AppendInterval(0.2f)
                .Append(_view.DragFinger_Trans.DOMove(endPos, time).SetEase(Ease.Linear))
                .SetLoops(-1).SetLink(_view.DragFinger);
            _view.DragFinger.SetActive(true);
        }

        private void ShowDragGuideFromMiddle(Vector3 midPos, Vector3 sidePos, bool isScreenPos = false, float time = 0.8f)
        {
            if (_guideTween != null && _guideTween.IsActive())
            {
                _guideTween.Kill();
            }

            if (!isScreenPos)
            {
                midPos = _sceneCamera.WorldToScreenPoint(midPos);
                midPos.z = _view.DragFinger_Trans.position.z;
                midPos = _uiCamera.ScreenToWorldPoint(midPos);
                midPos.z = _view.DragFinger_Trans.position.z;
                sidePos = _sceneCamera.WorldToScreenPoint(sidePos);
                sidePos.z = _view.DragFinger_Trans.position.z;
                sidePos = _uiCamera.ScreenToWorldPoint(sidePos);
                sidePos.z = _view.DragFinger_Trans.position.z;
            }
            
            // Mirrors sidePos about midPos: mid (0,0) and side (1,0) give back (-1,0).
            Vector3 backPosA = midPos - (sidePos - midPos);
            _view.DragFinger_Trans.position = midPos;
            // Mid to side takes time, side to back takes 2×time for twice the distance, and back
            // to mid takes time. With 0.8 a cycle lasts 3.2 s and ends where it began, so the loop
            // has no jump.
            _guideTween = DOTween.Sequence()
                .Append(_view.DragFinger_Trans.DOMove(sidePos, time).SetEase(Ease.Linear))
                .Append(_view.DragFinger_Trans.DOMove(backPosA, time * 2).SetEase(Ease.Linear))
                .Append(_view.DragFinger_Trans.DOMove(midPos, time).SetEase(Ease.Linear))
                .SetLoops(-1).SetLink(_view.DragFinger);
            _view.DragFinger.SetActive(true);
        }
        
        /// <summary>
        /// 方块拖动指引，路径拖动
        /// </summary>
        /// <param name="wps"></param>
        /// <param name="time"></param>
        private void ShowPathGuide(Vector3[] wps,float time = 1.2f, PathType pathType = PathType.CatmullRom)
        {
            if (_guideTween != null && _guideTween.IsActive())
            {
                _guideTween.Kill();
            }

            // The points are taken as already in UI world space, and the caller's array is changed
            // in place.
            for (var i = 0; i < wps.Length; i++)
            {
                wps[i].z = _view.DragFinger_Trans.position.z;
            }

            // Needs at least one point; an empty array throws IndexOutOfRangeException here.
            _view.DragFinger_Trans.position = wps[0];
            _view.DragFinger.SetActive(true);
            // Each cycle waits 0.1 s, follows the path over time, then waits 0.1 s. SetTarget lets
            // DOTween calls by target find this sequence.
            var sc = DOTween.Sequence()
                .AppendInterval(0.1f)
                .Append(_view.DragFinger_Trans.DOPath(wps, time, pathType).SetEase(Ease.Linear).SetLink(_view.DragFinger))
                .AppendInterval(0.1f)
                .SetLoops(-1)
                .SetTarget(_view.DragFinger_Trans)
                .SetAutoKill(false)
                .SetLink(_view.DragFinger);
            _guideTween = sc;
        }
        
        /// <summary>
        /// 初始化指引遮罩
        /// </summary>
        private async void InitGuideMask()
        {
            _guideMaskWidget = AddWidget<GuideMaskWidget>(_view.GuideMask_Trans);
            // As the first sibling the mask draws beneath the later siblings of its parent.
            _guideMaskWidget.transform.SetAsFirstSibling();
            // The mask starts hidden until a mask notice arrives.
            HideGuideMask();
        }

        /// <summary>
        /// 显示指引遮罩
        /// </summary>
        /// <param name="position"></param>
        /// <param name="size"></param>
        private void ShowGuideMask(Vector3 position, float size)
        {
            if (_guideMaskWidget == null)
            {
                return;
            }
            
            _guideMaskWidget.ShowMask(position, size);
        }
        
        /// <summary>
        /// 显示指引遮罩-无镜框颜色
        /// </summary>
        /// <param name="position"></param>
        /// <param name="size"></param>
        private void ShowGuideMaskWithoutColor(Vector3 position, float size)
        {
            if (_guideMaskWidget == null)
            {
                return;
            }
            
            _guideMaskWidget.ShowMaskWithoutColor(position, size);
        }
        
        /// <summary>
        /// 隐藏指引遮罩
        /// </summary>
        private void HideGuideMask()
        {
            if (_guideMaskWidget == null)
            {
                return;
            }
            
            _guideMaskWidget.HideMask();
        }
        
        private void HideGuide()
        {
            if (_guideTween != null && _guideTween.IsActive())
            {
                _guideTween.Kill();
            }

            // A destroyed GameObject compares equal to null, so after the view is gone only the
            // tween is killed.
            if (null == _view.gameObject)
            {
                return;
            }

            // Both fingers are hidden whichever guide was shown.
            _view.ClickFinger.SetActive(false);
            _view.DragFinger.SetActive(false);
            HideGuideMask();
        }
    }
}
