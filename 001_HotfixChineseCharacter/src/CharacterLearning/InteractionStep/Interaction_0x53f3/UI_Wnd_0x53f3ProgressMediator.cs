/*
 * Drives the progress bar in the 0x53f3 progress window through notices. "init_progress" resets
 * the fill and the pointer to their start, "show" and "hide" scale the bar in and out, and
 * "move_to_percent" tweens both to a fraction of their ranges. The fill and the pointer move along
 * separate x ranges (0 to 540 and -280 to 295), but always by the same fraction. Each forward move
 * overshoots by forwardBackPercent of the range, and MoveBack pulls back to the exact spot using
 * the targets stored by the last MoveToPercent. On widget init the mediator also sends its
 * Tuo_dong_jian_ce object out as "z_0x53f3cmds_init_slide".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53f3
{
    public class UI_Wnd_0x53f3ProgressMediator : ViewMediator
    {
        #region 常量
        public new const string NAME = "UI_Wnd_0x53f3ProgressMediator";
        #endregion
        #region 字段
        /// <summary>
        /// _barMoveBackCount and _pointerMoveBackCount hold the overshoot distances and stay zero
        /// until InitBar runs; _barEnd and _pointerEnd hold the last overshooting targets, which
        /// MoveBack uses.
        /// </summary>
        private float _barMoveBackCount;
        private float _pointerY;
        private float _pointerMoveBackCount;
        private float _barEnd;
        private float _pointerEnd;
        public Vector2 barWidthRange = new Vector2(0, 540);
        public Vector2 pointerXRange = new Vector2(-280, 295);
        public float moveDuratin = 0.8f;


        public int moveForwardCount = 6;
        public float forwardBackPercent = 0.1f;
        #endregion

        #region 组件
        private readonly UI_Wnd_0x53f3ProgressView _view;
        #endregion

        #region 属性

        #endregion

        public UI_Wnd_0x53f3ProgressMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_0x53f3ProgressView;
        }

        #region 方法
        public override List<string> ListenNotices()
        {
            List<string> noticeList = new List<string>();
            noticeList.Add("z_0x53f3cmds_init_progress");
            noticeList.Add("z_0x53f3cmds_show_progress");
            noticeList.Add("z_0x53f3cmds_hide_progress");
            noticeList.Add("z_0x53f3cmds_move_to_percent");
            return noticeList;
        }

        public override void HandleNotices(string name, object[] args)
        {


            if (name == "z_0x53f3cmds_init_progress")
            {
                // Unboxing needs an int here; a boxed long or float throws InvalidCastException.
                InitBar((int)args[0]);
            }
            else if (name == "z_0x53f3cmds_show_progress")
            {
                float scale = 1;
                // With no arguments the bar scales to 1.
                if (args.Length != 0)
                {
                    scale = (float)args[0];
                }
                Show(scale);
            }
            else if (name == "z_0x53f3cmds_hide_progress")
            {
                Hide();
            }
            else if (name == "z_0x53f3cmds_move_to_percent")
            {
                // Needs a boxed float; a boxed double or int throws on unboxing.
                float percent = (float)args[0];
                MoveToPercent(percent);
            }
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
            SendNotification("z_0x53f3cmds_init_slide", _view.Tuo_dong_jian_ce);
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }

        public void Show(float scale)
        {
            _view.Bar.gameObject.SetActive(true);
            // Starting from zero scale makes each Show pop in from nothing, with OutBack
            // overshooting slightly.
            _view.Bar.transform.localScale = Vector3.zero;
            _view.Bar.transform.DOScale(scale, 0.5f).SetEase(Ease.OutBack).SetLink(_view.Bar);
        }

        public void Hide()
        {
            _view.Bar.transform.DOScale(0, 0.3f).SetLink(_view.Bar);
        }

        public void InitBar(int times)
        {
            // The pointer's current y is kept, so later moves change only x.
            _pointerY = _view.Pointer_RectTransform.anchoredPosition.y;
            _view.Progress_RectTransform.anchoredPosition = new Vector2(barWidthRange.x, _view.Progress_RectTransform.anchoredPosition.y);
            _view.Pointer_RectTransform.anchoredPosition = new Vector2(pointerXRange.x, _pointerY);

            moveForwardCount = times;
            // With the defaults, forwardBackPercent 0.1 gives 0.1 × 540 = 54 for the fill and 0.1
            // × 575 = 57.5 for the pointer.
            _barMoveBackCount = (barWidthRange.y - barWidthRange.x) * forwardBackPercent;
            _pointerMoveBackCount = (pointerXRange.y - pointerXRange.x) * forwardBackPercent;
        }
        public void MoveToPercent(float percent)
        {
            // At 1 or more, both go straight to their range ends with no overshoot, and _barEnd
            // and _pointerEnd keep their earlier values.
            if (percent >= 1)
            {
                _view.Progress_RectTransform.DOAnchorPosX(barWidthRange.y, moveDuratin).SetEase(Ease.OutQuad).SetLink(_view.Progress_RectTransform.gameObject);
                _view.Pointer_RectTransform.DOAnchorPosX(pointerXRange.y, moveDuratin).SetEase(Ease.OutQuad).SetLink(_view.Pointer_RectTransform.gameObject);
                return;
            }
            // Example with the defaults after InitBar: percent 0.5 gives 0 + 270 + 54 = 324 for
            // the fill and -280 + 287.5 + 57.5 = 65 for the pointer.
            _barEnd = barWidthRange.x + percent * (barWidthRange.y - barWidthRange.x) + _barMoveBackCount;
            _view.Progress_RectTransform.DOAnchorPosX(_barEnd, moveDuratin).SetEase(Ease.OutQuad).SetLink(_view.Progress_RectTransform.gameObject);

            _pointerEnd = pointerXRange.x + percent * (pointerXRange.y - pointerXRange.x) + _pointerMoveBackCount;
            _view.Pointer_RectTransform.DOAnchorPosX(_pointerEnd, moveDuratin).SetEase(Ease.OutQuad).SetLink(_view.Pointer_RectTransform.gameObject);

        }

        public void MoveBack()
        {
            // Continuing the example, this moves to 270 and 7.5 over 0.3 s; the result lands
            // exactly only when the last MoveToPercent was below 1.
            _view.Progress_RectTransform.DOAnchorPosX(_barEnd - _barMoveBackCount, 0.3f).SetEase(Ease.OutQuad).SetLink(_view.Progress_RectTransform.gameObject);
            _view.Pointer_RectTransform.DOAnchorPosX(_pointerEnd - _pointerMoveBackCount, 0.3f).SetEase(Ease.OutQuad).SetLink(_view.Pointer_RectTransform.gameObject);
        }
        #endregion
    }
}
