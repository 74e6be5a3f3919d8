/*
 * Drives a vertical progress bar for the open-gift flow. The bar stays scaled to zero until a show
 * notice arrives, which reads the target count from OpenGiftProxy and resets the fill and the
 * arrow marker. Each up notice moves the fill forward by an equal step, with the arrow moving from
 * y=242 toward y=-148 in proportion. When the count reaches the target, the fill snaps to its full
 * value, the yellow ring shows, the top icons swap, and the bar shrinks away after a one-second
 * delay.
 */
using DG.Tweening;
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using OpenGiftProxy = Hotfix.ChineseCharacter.OpenGift.OpenGiftProxy;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class UI_Wnd_BBProgressBarMediator : ViewMediator
    {
    #region 成员变量

        /// <summary>
        /// The scale the bar grows to when shown; hidden means scale zero.
        /// </summary>
        private readonly float _barScale = 0.8f;

        private readonly float _originY = 242;
        private readonly float _topY = -148;

        /// <summary>
        /// The fillAmount treated as complete; the fill is never set above this.
        /// </summary>
        private readonly float _fillPercent = 0.875f;

        public new const string NAME = "UI_Wnd_BBProgressBarMediator";
        private Image[] _propIcons;

        // 数据引用

        private readonly UI_Wnd_BBProgressBarView _view;

        /// <summary>
        /// Arrow travel from empty to full: -148 - 242 = -390.
        /// </summary>
        private float _fillHigh;
        private float _addPercent;

        private int _currentCount;
        private int _targetCount;
        private Transform _barTran;

        private bool _isRightTop;
        private OpenGiftProxy _proxy;
        private Transform _rightTop;

    #endregion

    #region 构造函数

        public UI_Wnd_BBProgressBarMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_BBProgressBarView;
        }

    #endregion

    #region 通知处理

        public override List<string> ListenNotices()
        {
            var notices = new List<string>
            {
                "opengiftcommoncmds_show_progress_bar",
                "opengiftcommoncmds_hide_progress_bar",
                "opengiftcommoncmds_up_progress_bar"
            };

            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "opengiftcommoncmds_show_progress_bar":
                    // The optional bool decides whether the player image is shown; without it,
                    // Show gets false.
                    if (args.Length > 0)
                    {
                        Show((bool)args[0]);
                    }
                    else
                    {
                        Show();
                    }
                    break;
                case "opengiftcommoncmds_hide_progress_bar":
                    Hide();
                    break;
                case "opengiftcommoncmds_up_progress_bar":
                    UpPercent();
                    break;
            }
        }

    #endregion

    #region 功能函数

        public override void OnInitData()
        {
            // Assumes KingImage has at least two children carrying Image components.
            _propIcons = new Image[2];
            for (int i = 0; i < _propIcons.Length; i++)
            {
                _propIcons[i] = _view.KingImage.transform.GetChild(i).GetComponent<Image>();
            }
        }

        public override void OnInitWidget()
        {
            _proxy = AppCore.Facade.GetProxy<OpenGiftProxy>("OpenGiftProxy");
            _isRightTop = _proxy.IsProgressRightTop;
            _rightTop = _view.BarTranRef.transform.parent.Find("_RightTop");

            _barTran = _view.BarTranRef.transform;
            _barTran.localScale = Vector3.zero;
            _view.FillImage_Image.fillAmount = 0;
            _view.FillLinePos.anchoredPosition = new Vector3(0, _originY, 0); // 进度条箭头初始位置

            _fillHigh = _topY - _originY;
            IsShowYellowRingImage(false);
            ShowTopImage();

            // In the right-top layout, the bar moves under _RightTop, anchors to the top centre at
            // (-200, -100), and turns -90 degrees; KingImage's world rotation is set back to zero
            // so its icons stay upright.
            if (_isRightTop)
            {
                var rect = _view.BarTranRef.transform.GetComponent<RectTransform>();
                rect.SetParent(_rightTop);
                rect.anchorMax = new Vector2(0.5f, 1);
                rect.anchorMin = new Vector2(0.5f, 1);
                rect.anchoredPosition3D = new Vector3(-200, -100, 0);
                rect.rotation = Quaternion.Euler(0, 0, -90);

                _view.KingImage.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);
            }
        }

        private void Show(bool enable = false)
        {
            _targetCount = _proxy.GetTargetCount();
            // Example: a target of 5 gives a step of 0.875 / 5 = 0.175. With a target of 0 the
            // step is infinite but goes unused, because the first up already counts as finished.
            _addPercent = _fillPercent / _targetCount;
            // Every show resets the count, fill, arrow, ring and icons, so each round starts from
            // empty.
            _currentCount = 0;
            _view.FillImage_Image.fillAmount = 0;
            _view.FillLinePos.anchoredPosition = new Vector3(0, _originY, 0);
            IsShowYellowRingImage(false);
            ShowTopImage();

            _view.PlayerImage.SetActive(enable);
            _barTran.DOScale(_barScale, 0.3f).SetLink(_barTran.gameObject);
        }

        private void Hide(float delay = 0f)
        {
            _barTran.DOScale(0, 0.3f).SetDelay(delay).SetLink(_barTran.gameObject);
        }

        private void UpPercent()
        {
            // 进度调整完成,隐藏进度条,显示宝箱图片
            var moveRect = _view.FillLinePos;
            var moveImage = _view.FillImage_Image;
            // The next value builds on the current fillAmount, which may still be mid-tween.
            var percent = moveImage.fillAmount;

            _currentCount++;
            var isFinish = _currentCount >= _targetCount;
            // The final step snaps to _fillPercent instead of adding a step, so rounding cannot
            // leave the bar short.
            var newPercent = isFinish ? _fillPercent : percent + _addPercent;

            // The fill tweens over 0.2 seconds; only the completing step adds the ring, the icon
            // swap and the delayed hide.
            var tween = DOTween.To(() => moveImage.fillAmount, x => moveImage.fillAmount = x, newPercent, 0.2f).OnComplete(() =>
            {
                if (isFinish)
                {
                    // 进度条完成效果
                    IsShowYellowRingImage(true);
                    ShowTopImage(true);
                    Hide(1F);
                }
            });

            tween.SetLink(moveImage.gameObject);

            // Example: a target of 5 after two ups gives 0.35, so endPos = 242 - 390 * 0.35 =
            // 105.5; at 0.875 it is -99.25. The clamp keeps the arrow from going below -148.
            var endPos = _originY + _fillHigh * newPercent;
            endPos = endPos <= _topY ? _topY : endPos;
            moveRect.DOAnchorPosY(endPos, 0.2f).SetLink(moveRect.gameObject);
        }

        // 显示上方图标
        private void ShowTopImage(bool isArrived = false)
        {
            // Icon 0 shows before arrival and icon 1 after; the length checks guard the indexing.
            if (_propIcons.Length > 0)
            {
                _propIcons[0].enabled = !isArrived;
                if (_propIcons.Length > 1)
                {
                    _propIcons[1].enabled = isArrived;
                }
            }
        }

        private void IsShowYellowRingImage(bool isShow = false)
        {
            _view.YellowRingImg_Image.enabled = isShow;
        }

    #endregion
    }
}
