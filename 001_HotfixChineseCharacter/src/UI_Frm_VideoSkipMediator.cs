/*
 * Drives the skip window. The skip button, and the back key when IsOpenBackButton allows it, both
 * lead to a single AppCmd.SKIP notice. A tap on the mask only pulses the skip button. Listeners,
 * the escape handler and the TV remote binding are added in OnRegistered and undone in OnRemoved.
 * OnRemoved repeats the IsOpenBackButton check so registering and unregistering stay paired.
 */
using System.Collections.Generic;
using DG.Tweening;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Frm_VideoSkipMediator : ViewMediator
    {
        public const string NAME = "UI_Frm_VideoSkipMediator";
        private readonly UI_Frm_VideoSkipView _view;
        private Tweener _tweener;
        private bool _isSkip;

        public UI_Frm_VideoSkipMediator(object viewComponent)
            : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_VideoSkipView;
        }

        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
            _view.Mask_Button.onClick.AddListener(MaskOnClick);
            _view.SkipBtn_Button.onClick.AddListener(SkipOnClick);
            // Registers SkipBtn with the default TV remote manifest at index 0, so the remote can
            // select it.
            BindTVButton();
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        protected override void OnRemoved()
        {
            _view.Mask_Button.onClick.RemoveAllListeners();
            _view.SkipBtn_Button.onClick.RemoveAllListeners();

            UnBindTVButton();
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        private bool OnPressEscape()
        {
            SkipOnClick();
            return true;
        }

        void MaskOnClick()
        {
            // A pulse that is still running is killed and the scale reset to 1, so a new tap
            // restarts from rest instead of stacking tweens.
            if (_tweener != null && _tweener.IsPlaying())
            {
                _tweener?.Kill();
                _view.SkipBtn.transform.localScale = UnityEngine.Vector3.one;
            }

            // Pulse: 0.2 s to scale 1.2, repeated as 10 yoyo loops (five out-and-back cycles,
            // about 2 s), then 0.1 s back to 1. SetLink ties each tween to SkipBtn.
            _tweener = _view.SkipBtn.transform
                .DOScale(1.2f, 0.2f)
                .SetLoops(10, LoopType.Yoyo)
                .OnComplete(() =>
                {
                    _tweener = _view.SkipBtn.transform.DOScale(1, 0.1f).SetLink(_view.SkipBtn);
                })
                .SetLink(_view.SkipBtn);
        }

        void SkipOnClick()
        {
            // Ignored while Scene.HasSession is true.
            if (Scene.HasSession) return;
            // Handled by StartVideoSceneMediator, which forwards it to the native widget, and by
            // UI_Frm_DisplayUGUIMediator for the window player.
            SendNotification(AppCmd.SKIP);
        }

        void BindTVButton()
        {
            SendNotification(TVRemoteControllerCmds.ADD_BUTTON, TVRemoteProxy.DefaultManifestName, 0, _view.SkipBtn);
            SendNotification("tvremotecontrollercmds_set_member_auto_rotate_cursor_at_edge", TVRemoteProxy.DefaultManifestName, 0, true);
        }

        void UnBindTVButton()
        {
            SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, _view.SkipBtn);
        }
    }
}
