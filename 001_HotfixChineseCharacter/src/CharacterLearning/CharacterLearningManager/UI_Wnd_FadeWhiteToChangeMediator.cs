/*
 * Fades a full-screen image in and out to cover state changes, and sets its color on request. A
 * fade-in or fade-out starts only from the fade notice. A finished fade-out closes the window
 * itself. While the fade-out runs, it keeps a mask-closing flag set on the premium interaction
 * proxy so that other code can check it.
 */
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep;
using ILRuntime.Redstone;
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using Sequence = DG.Tweening.Sequence;

namespace Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningManager
{
    public class UI_Wnd_FadeWhiteToChangeMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_FadeWhiteToChangeMediator";
        private readonly UI_Wnd_FadeWhiteToChangeView _view;
        private PremiumInteractionStepProxy _stepProxy;

        public UI_Wnd_FadeWhiteToChangeMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_FadeWhiteToChangeView;
        }

        public override List<string> ListenNotices()
        {
            var name = new List<string>();
            name.Add("commoncmds_fade_with_to_change_state");
            name.Add("commoncmds_set_mask_color");
            return name;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "commoncmds_fade_with_to_change_state":
                    // With one argument the default durations are used (0.25 s in, 0.35 s out);
                    // with two, the second argument is the duration in seconds. Any other count
                    // does nothing.
                    if (args.Length == 1)
                    {
                        if ((bool)args[0])
                        {
                            Show();
                        }
                        else
                        {
                            Hide();
                        }
                    }
                    else if (args.Length == 2)
                    {
                        if ((bool)args[0])
                        {
                            Show((float)args[1]);
                        }
                        else
                        {
                            Hide((float)args[1]);
                        }
                    }
                    break;
                case "commoncmds_set_mask_color":
                    SetMaskColor((Color)args[0]);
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
            // Looked up under the name "PremiumInteractionProxy"; Show, Hide and OnRemoved all
            // write its IsMaskClosing flag.
            _stepProxy = AppCore.Facade.GetProxy<PremiumInteractionStepProxy>("PremiumInteractionProxy");
        }

        private void Show(float time = 0.25f)
        {
            // Killing without completing stops a running fade-out before its OnComplete runs, so a
            // show that interrupts a hide does not close the window.
            _view.Bg_Image.DOKill(false);
            _stepProxy.IsMaskClosing = false;
            // Fades alpha to 1 from its current value, so a half-faded image continues from where
            // it was instead of jumping.
            _view.Bg_Image.DOFade(1, time).SetLink(_view.Bg_Image.gameObject);
        }

        private void Hide(float time = 0.35f)
        {
            _view.Bg_Image.DOKill(false);
            // Set during the fade-out so other code can tell the mask is still closing. It is
            // cleared when the fade finishes, when a show interrupts it, or in OnRemoved if the
            // window goes first.
            _stepProxy.IsMaskClosing = true;
            // When the fade reaches alpha 0, the flag is cleared and the window closes itself,
            // which removes this mediator and runs OnRemoved.
            _view.Bg_Image.DOFade(0, time).OnComplete(() =>
            {
                _stepProxy.IsMaskClosing = false;
                AppCore.UI.Close(UIs.WndFadeWhiteToChange);
            }).SetLink(_view.Bg_Image.gameObject);
        }

        private void SetMaskColor(Color color)
        {
            // Replaces the whole color including alpha, so the set alpha shows until the next fade
            // changes it.
            _view.Bg_Image.color = color;
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            _stepProxy.IsMaskClosing = false;
        }
    }
}
