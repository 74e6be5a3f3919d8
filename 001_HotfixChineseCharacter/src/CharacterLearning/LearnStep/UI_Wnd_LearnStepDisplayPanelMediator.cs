/*
 * A mediator that drives the display panel. Show notices pick one of two display widgets by term
 * length, raise the window to the top and fade in a dimming mask. Hide notices fade the mask out
 * and hide whichever widget was shown last. UpHide also slides that widget upward first. Both
 * widgets share one star animation widget created in Init.
 */
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class UI_Wnd_LearnStepDisplayPanelMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_LearnStepDisplayPanelMediator";

        private readonly UI_Wnd_LearnStepDisplayPanelView _view;

        private LearnStepDisplayWidget _twoDisplayWidget;
        private LearnStepDisplayWidget _threeDisplayWidget;
        /// <summary>
        /// Null until the first Show; Hide tolerates that through the null-conditional call.
        /// </summary>
        private LearnStepDisplayWidget _currentDisplayWidget;
        private Image _maskImage;
        private StarAnimationWidget _starWidget;
        
        /// <summary>
        /// Looked up from the facade on every access rather than cached.
        /// </summary>
        public LearnStepProxy LearnStepProxy => AppCore.Facade.GetProxy<LearnStepProxy>("LearnStepProxy");

        public UI_Wnd_LearnStepDisplayPanelMediator(object viewComponent) :
            base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_LearnStepDisplayPanelView;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                "learnstepdisplaycmds_show_display_panel",
                "learnstepdisplaycmds_up_hide_display_panel",
                "learnstepdisplaycmds_hide_display_panel",
                "learnstepdisplaycmds_hide_mask",
                "learnstepcmds_skip_learn_step",
                "learnstepcmds_learn_step_over"
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "learnstepdisplaycmds_show_display_panel":
                    XPI.Log.Info($"显示学Display面板：{LearnStepProxy.IsInLearningStep}", UnityEngine.Color.yellow);
                    // The AR card entrance shows the panel even when no learning step is active.
                    // Any other entrance requires IsInLearningStep. The args are word, term and
                    // sentences, in that order.
                    if (LearnStepProxy.GetEnEntranceType() == EntranceType.AR字卡)
                    {
                        Show((string)args[0], (string)args[1], (string)args[2]);
                        return;
                    }
                    if (!LearnStepProxy.IsInLearningStep)
                        return;
                    Show((string)args[0], (string)args[1], (string)args[2]);
                    break;
                case "learnstepdisplaycmds_up_hide_display_panel":
                    UpHide();
                    break;
                case "learnstepdisplaycmds_hide_mask":
                    HideMask();
                    break;
                // Skipping or finishing the step hides the panel the same way as an explicit hide
                // notice.
                case "learnstepcmds_skip_learn_step":
                case "learnstepcmds_learn_step_over":
                case "learnstepdisplaycmds_hide_display_panel":
                    Hide();
                    break;
            }
        }

        public override void OnInitData()
        {
            Init();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // Removing this mediator also removes the InterferenceProxy from the facade.
            AppCore.Facade.RemoveProxy("InterferenceProxy");
        }

        private void Init()
        {
            _maskImage = _view.Mask_Image;
            _twoDisplayWidget = AddWidget<LearnStepDisplayWidget>(_view.TwoDisplayPanel.transform);
            // The star widget is initialised before either display widget receives it. Both
            // widgets are given the same instance, with true passed only for the two panel.
            _starWidget = AddWidget<StarAnimationWidget>(_view.Star.transform);
            _starWidget.Init();
            _twoDisplayWidget.Init(_starWidget, true);
            _threeDisplayWidget = AddWidget<LearnStepDisplayWidget>(_view.ThreeDisplayPanel.transform);
            _threeDisplayWidget.Init(_starWidget, false);
        }

        private void Show(string word, string term, string sentences)
        {
            // Moves the window to the end of its parent's children, so it draws above its
            // siblings.
            _view.transform.SetAsLastSibling();
            ShowMask();
            // Terms longer than two characters use the three panel. For example, "ab" goes to the
            // two panel and "abc" to the three panel.
            _currentDisplayWidget = term.Length > 2 ? _threeDisplayWidget : _twoDisplayWidget;
            _currentDisplayWidget.ShowTermCard(word, term, sentences);
        }

        private void Hide()
        {
            HideMask();
            _currentDisplayWidget?.Hide();
        }

        private void HideMask()
        {
            // A zero-duration fade sets alpha to 0 at once, so the next ShowMask fades in from
            // clear.
            _maskImage.DOFade(0, 0).SetLink(_maskImage.gameObject);
            _view.MaskBg.SetActive(false);
        }

        private void ShowMask()
        {
            // The background is activated before the fade, so the 0.3 s fade to 0.7 alpha is
            // visible.
            _view.MaskBg.SetActive(true);
            _maskImage.DOFade(0.7f, 0.3f).SetLink(_maskImage.gameObject);
        }

        private void UpHide()
        {
            HideMask();
            // The widget slides to local Y 1500 with an InBack ease and is hidden once the move
            // ends. This method does not move it back.
            _currentDisplayWidget.transform.DOLocalMoveY(1500, 0.5f).SetEase(Ease.InBack).SetLink(_view.gameObject)
                .OnComplete(() => { _currentDisplayWidget.Hide(); });
        }
    }
}
