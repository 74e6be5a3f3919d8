/*
 * Animates the fire progress bar in response to notifications and reports back through two of its
 * own. Show scales the bar in and then broadcasts the bar's Transform and the mark point's screen
 * position. Each progress-up tween broadcasts its end when it completes, and
 * Interaction_0x706b_Block routes both messages to its controls.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x706b
{
    public class UI_Wnd_0x706bProgressMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_0x706bProgressMediator";
        private readonly UI_Wnd_0x706bProgressView _view;
        private Vector2 _yRange;

        public UI_Wnd_0x706bProgressMediator(object viewComponent)
            : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_0x706bProgressView;
        }

        public override System.Collections.Generic.List<string> ListenNotices()
        {
            var notices = new System.Collections.Generic.List<string>();
            notices.Add("z_0x706bcmds_progress_up");
            notices.Add("z_0x706bcmds_show_progress");
            notices.Add("z_0x706bcmds_hide_progress");
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "z_0x706bcmds_progress_up":
                    // args[0] must be a boxed float, because unboxing a boxed int as float throws.
                    // An optional second float replaces the 0.4 s duration.
                    var percent = (float)args[0];
                    float duration = 0.4f;
                    if (args.Length == 2)
                        duration = (float)args[1];
                    UpToPercent(percent, duration);
                    break;
                case "z_0x706bcmds_show_progress":
                    Show();
                    break;
                case "z_0x706bcmds_hide_progress":
                    Hide();
                    break;
            }
        }

        public override void OnInitData()
        {
            // The bar's anchored Y at 0 % and at 100 % progress, so the bar moves down as progress
            // rises.
            _yRange = new Vector2(200, -198);
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }

        void Show()
        {
            _view.FireBarTrans_RectTransform.DOScale(1,0.3f).OnComplete(() =>
            {
                // The mark point is converted with the UI camera only after the scale-in finishes.
                Vector2 screenPos = AppCore.UI.uiCamera.WorldToScreenPoint(_view.FirMarkPoint.transform.position);
                AppCore.Facade.SendNotification("z_0x706bcmds_init_position",_view.BarRectTrans.transform,screenPos);
            });
        }

        void Hide()
        {
            _view.FireBarTrans_RectTransform.DOScale(0,0.3f).SetLink(_view.FireBarTrans_RectTransform.gameObject);
        }
        
        void UpToPercent(float percent, float duration = 0.4f)
        {
            // Only values above 1 are clamped. The target Y is x + (y − x) · percent: 0.5 gives
            // 200 − 398 · 0.5 = 1, and 1 gives −198.
            if (percent > 1)
            {
                percent = 1;
            }
            _view.BarRectTrans_RectTransform.DOAnchorPosY(_yRange.x + (_yRange.y - _yRange.x) * percent, duration).SetEase(Ease.Linear).OnComplete(() =>
            {
                AppCore.Facade.SendNotification("z_0x706bcmds_progress_up_end");
            }).SetLink(_view.BarRectTrans_RectTransform.gameObject);
        }
    }
}
