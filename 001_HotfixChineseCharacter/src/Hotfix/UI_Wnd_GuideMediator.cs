/*
 * Drives the shared guide overlay from app notices. It shows a pointer that points at a spot or
 * repeatedly moves from one spot to another, and a mask placed over a spot. Positions arrive as
 * screen points and are turned into world points through the UI camera, keeping the target's own z
 * so it stays on its layer. Each show or hide first kills the target's tweens, so a new notice
 * replaces whatever was playing.
 */
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class UI_Wnd_GuideMediator : ViewMediator
    {
        // Mediator 的名字
        public new const string NAME = "UI_Wnd_GuideMediator";

        private readonly UI_Wnd_GuideView _view;

        public UI_Wnd_GuideMediator(object viewComponent)
            : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_GuideView;
        }

        /// <summary>
        /// 注册 Mediator 时会被调用
        /// <para>只会调用一次</para>
        /// </summary>
        protected override void OnRegistered()
        {
        }

        /// <summary>
        /// 删掉 Mediator 时会被调用
        /// <para>只会调用一次</para>
        /// </summary>
        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// 注册监听 Notice
        /// </summary>
        /// <returns></returns>
        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                "appcmd_show_click_guide",
                "appcmd_show_click_guide_on_left",
                "appcmd_hide_guide",
                "appcmd_show_mask_guide",
                "appcmd_hide_mask_guide",
                "appcmd_show_drag_guide",
            };
        }

        /// <summary>
        /// 处理收到的 Notice
        /// </summary>
        /// <param name="name"></param>
        /// <param name="args"></param>
        public override void HandleNotices(string name, object[] args)
        {
            // Args are unboxed directly: Vector3 for positions and float for mask size and zoom
            // time. A boxed double or int in those slots throws InvalidCastException.
            switch (name)
            {
                case "appcmd_show_click_guide":
                    ShowClickGuide((Vector3)args[0]);
                    break;
                case "appcmd_show_click_guide_on_left":
                    ShowClickGuide((Vector3)args[0], false);
                    break;
                case "appcmd_show_drag_guide":
                    ShowDragGuide((Vector3)args[0], (Vector3)args[1]);
                    break;
                case "appcmd_hide_guide":
                    HideGuide();
                    break;
                case "appcmd_show_mask_guide":
                    ShowMask((Vector3)args[0], (float)args[1], (float)args[2]);
                    break;
                case "appcmd_hide_mask_guide":
                    HideMask();
                    break;
                default:
                    break;
            }
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }

        private void ShowClickGuide(Vector3 p, bool isOnRight = true)
        {
            // The Animator is on for the click guide and off for the drag guide, which moves the
            // pointer with a tween instead.
            _view.pointerAnim.enabled = true;
            _view.guiderPointerTrans.DOKill();
            // 点击引导
            Vector3 wp = AppCore.UI.uiCamera.ScreenToWorldPoint(p);
            wp.z = _view.guiderPointerTrans.position.z;
            _view.guiderPointerTrans.position = wp;
            // A negative x scale mirrors the pointer for the left-hand variant.
            if (isOnRight)
            {
                _view.guiderPointerTrans.localScale = Vector3.one;
            }
            else
            {
                _view.guiderPointerTrans.localScale = new Vector3(-1, 1, 1);
            }

            _view.guidePointer.SetActive(true);
        }

        private void ShowDragGuide(Vector3 sp, Vector3 ep)
        {
            _view.pointerAnim.enabled = false;
            _view.guiderPointerTrans.DOKill();

            // 拖拽引导
            Vector3 wsp = AppCore.UI.uiCamera.ScreenToWorldPoint(sp);
            Vector3 wep = AppCore.UI.uiCamera.ScreenToWorldPoint(ep);
            wsp.z = _view.guiderPointerTrans.position.z;
            wep.z = _view.guiderPointerTrans.position.z;
            _view.guiderPointerTrans.position = wsp;
            // Loops forever (-1) with the default Restart type. Each pass snaps back to the start
            // point, moves for 0.8 s, then pauses 0.2 s. SetTarget ties the sequence to the
            // pointer transform, so DOKill on that transform stops the loop.
            DOTween.Sequence()
                .Append(_view.guiderPointerTrans.DOMove(wep, 0.8f))
                .AppendInterval(0.2f)
                .SetLoops(-1).SetTarget(_view.guiderPointerTrans);
            _view.guidePointer.SetActive(true);
        }

        private void HideGuide()
        {
            // Kills the drag loop, if any, through the target set in ShowDragGuide before hiding
            // the pointer.
            _view.guiderPointerTrans.DOKill();
            _view.guidePointer.SetActive(false);
        }

        private void ShowMask(Vector3 p, float maskSize, float zoomDuration)
        {
            // Moves the whole window to first place among its siblings before the mask is shown.
            _view.transform.SetAsFirstSibling();
            _view.maskTrans.DOKill();
            Vector3 wp = AppCore.UI.uiCamera.ScreenToWorldPoint(p);
            wp.z = _view.maskTrans.position.z;
            _view.maskTrans.position = wp;
            // maskSize is the final scale. With zoomDuration above 0, the mask starts at scale 50
            // and shrinks to it, e.g. 50 down to 2 over the given seconds. At 0 or below, it
            // appears at once.
            _view.maskTrans.localScale = Vector3.one * maskSize;
            _view.mask.SetActive(true);
            if (zoomDuration > 0f)
            {
                _view.maskTrans.DOScale(50f, zoomDuration).From();
            }
        }

        private void HideMask()
        {
            _view.maskTrans.DOKill();
            _view.mask.SetActive(false);
        }
    }
}
