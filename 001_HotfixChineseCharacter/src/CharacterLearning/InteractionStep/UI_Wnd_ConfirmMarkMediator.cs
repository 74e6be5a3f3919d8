/*
 * Drives a confirm button that slides down into view, raises a notification when clicked, and can
 * repeatedly shake to hint the user, all in response to four interaction-step notices.
 * OnRegistered takes the panel's anchored position as the shown position, parks the panel 480
 * units higher and deactivates it, so it must run before any notice arrives. Show and Hide then
 * tween between those two positions. _isShowing gates the hint methods, and _hintTween is a
 * paused, reusable sequence that StartHint builds once and restarts, while Show, Hide and StopHint
 * drop, kill or pause it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Hotfix;
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    public class UI_Wnd_ConfirmMarkMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_ConfirmMarkMediator";
        private readonly UI_Wnd_ConfirmMarkView _view;
        /// <summary>
        /// Looping hint sequence, kept alive with SetAutoKill(false) so it can be paused and
        /// replayed; null means StartHint has to build it again.
        /// </summary>
        DG.Tweening.Tween _hintTween;
        /// <summary>
        /// True from Show until Hide; StartHint and StopHint return at once while it is false.
        /// </summary>
        bool _isShowing;
        RectTransform _rectTransform;
        /// <summary>
        /// _showPos is the anchored position found at registration; _hidePos is the same point
        /// moved 480 units up on y.
        /// </summary>
        Vector2 _showPos;
        Vector2 _hidePos;
        public UI_Wnd_ConfirmMarkMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_ConfirmMarkView;
        }

        public override List<string> ListenNotices()
        {
            List<string> lstNotice = new List<string>();
            lstNotice.Add("interactionstepcmds_show_confirm_button");
            lstNotice.Add("interactionstepcmds_hide_confirm_button");
            lstNotice.Add("interactionstepcmds_hint_confirm_button");
            lstNotice.Add("interactionstepcmds_stop_hint_confirm_button");
            return lstNotice;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "interactionstepcmds_show_confirm_button":
                    Show();
                    break;
                case "interactionstepcmds_hide_confirm_button":
                    Hide();
                    break;
                case "interactionstepcmds_hint_confirm_button":
                    StartHint();
                    break;
                case "interactionstepcmds_stop_hint_confirm_button":
                    StopHint();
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
        protected override void OnRegistered()
        {
            // When data has an entry, data[0] replaces the button's local x; for example, data =
            // {120} puts it at x = 120 and keeps y and z.
            if(_view.data.Length!=0)
            {
                Vector3 oldPos = _view.ComfirmMark.transform.localPosition;
                _view.ComfirmMark.transform.localPosition = new Vector3((float)_view.data[0], oldPos.y, oldPos.z);
            }
            // Clicks stay blocked until the show tween completes, so the button cannot be pressed
            // while it is still moving in.
            _view.ComfirmMark_Image.raycastTarget = false;
            _view.ComfirmMark_Button.onClick.AddListener(ClickComfirm);
            _rectTransform = _view.transform.GetComponent<RectTransform>();
            _showPos = _rectTransform.anchoredPosition;
            _hidePos = _showPos;
            _hidePos.y += 480;
            _rectTransform.anchoredPosition = _hidePos;
            _view.gameObject.SetActive(false);
        }

        protected override void OnRemoved()
        {

        }
        public void ClickComfirm()
        {
            SendNotification("interactionstepcmds_confirm_button_clicked");
        }

        public void Show()
        {
            _view.ComfirmMark_Image.raycastTarget = false;
            // Kills the slide tween and the hint sequence, which targets the view transform; the
            // hint is gone, so the reference is cleared for StartHint to rebuild.
            _rectTransform.DOKill();
            _view.transform.DOKill();
            _hintTween = null;
            // Drops into place over 0.5 s with OutBounce, and turns raycasts back on only when it
            // lands.
            _rectTransform.DOAnchorPos(_showPos, 0.5f).SetEase(Ease.OutBounce).OnComplete(() =>
            {
                _view.ComfirmMark_Image.raycastTarget = true;
            }).SetLink(_view.gameObject);
            _isShowing = true;
            _view.gameObject.SetActive(true);
        }

        public void Hide()
        {
            _view.ComfirmMark_Image.raycastTarget = false;
            _hintTween?.Kill();
            // Animates out only when shown, so calling Hide on a hidden panel starts no tween.
            if (_isShowing)
            {
                _view.transform.DOKill();
                _rectTransform.DOKill();
                _rectTransform.DOAnchorPos(_hidePos, 0.3f).SetEase(Ease.InBack).SetLink(_rectTransform.gameObject);
            }
            _hintTween = null;
            _isShowing = false;
            StopHint();
        }

        public void StartHint()
        {
            if (!_isShowing)
            {
                return;
            }
            if (_hintTween == null)
            {
                // Waits 3 s, then moves 30 units down and back twice (4 yoyo loops of 0.1 s), and
                // repeats forever. It targets the view transform, so DOKill on that transform
                // removes it, and it is created paused.
                _hintTween = DOTween.Sequence().AppendInterval(3).Append(_view.transform.DOBlendableMoveBy(Vector3.up * -30f, 0.1f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo)).SetLoops(-1).SetTarget(_view.transform).SetLink(_view.gameObject).SetAutoKill(false).Pause();
                _hintTween.Goto(0);
            }
            // Goto(0, true) rewinds and plays, so each StartHint call restarts the 3 s wait.
            _hintTween.Goto(0, true);

        }

        public void StopHint()
        {
            if (!_isShowing)
            {
                return;
            }
            // Pauses, then rewinds to time 0 so the transform returns to its rest offset and the
            // next StartHint starts from the beginning.
            _hintTween?.Pause();
            _hintTween?.Goto(0);
        }
    }
}
