/*
 * Runs a defence question round on top of the land scene. InitPanel builds the back button, the
 * question bar and four option widgets that share the same three colors and ClickCallback.
 * ShowQuestion places the panel at a world position, builds a question from the base class's word
 * and option helpers and starts the bar's prompt; HideQuestion hides the panel and stops its
 * audio. A click grades the option against the bar, plays feedback, and after the feedback voice
 * either sends the success notification or reopens input and replays the prompt. _currentShowIndex
 * ties each click's delayed continuation to the round it started in.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandDefenceQuestionPanelWidget : HlQuestionPanelWidget
    {
        /// <summary>
        /// Shown by ShowQuestion and at init when the guide flag is not set, and hidden by
        /// HideQuestion.
        /// </summary>
        private GameObject _clickMask;
        private HlNormalClickBaseWidget _closeButton;
        private Transform _questionPanelPoint;
        private QuestionType _questionType;
        
        private HlLandDefenceQuestionBarWidget _barWidget;
        private HlLandDefenceQuestionOptionWidget[] _optionWidget;
        /// <summary>
        /// Round counter bumped by HideQuestion; ClickCallback compares it after its delay to tell
        /// whether the panel was hidden meanwhile.
        /// </summary>
        private int _currentShowIndex;

        public void InitPanel()
        {
            _clickMask = FindObject("ClickMask", transform);
            _closeButton = this.AddWidget<HlNormalClickBaseWidget>(FindObject("SafeArea/Back", transform).transform);
            _closeButton.SetClickCallback(CloseCallback);
            _questionPanelPoint = FindObject("QuestionPanelPoint", transform).transform;
            _barWidget = this.AddWidget<HlLandDefenceQuestionBarWidget>(FindObject("QuestionPanelPoint/题目", transform).transform);
            _barWidget.InitBar();
            // One widget per child numbered 1 to 4 under QuestionPanelPoint; GenerateQuestion asks
            // for as many words as this array holds.
            _optionWidget = new HlLandDefenceQuestionOptionWidget[4];
            var normalColor = new Color(0.39f, 0.6f, 1, 1);
            var wrongColor = new Color(0.988f, 0.529f, 0.525f, 1);
            var rightColor = new Color(0.522f, 0.827f, 0.369f, 1);

            for (var i = 0; i < _optionWidget.Length; i++)
            {
                _optionWidget[i] = this.AddWidget<HlLandDefenceQuestionOptionWidget>(FindObject($"QuestionPanelPoint/选项{i + 1}", transform).transform);
                _optionWidget[i].InitOption(normalColor, wrongColor, rightColor, ClickCallback);
            }

            // Opened without awaiting; cancellation is swallowed rather than thrown.
            if (!AppCore.UI.IsShowing(UIs.WndPictogram))
            {
                AppCore.UI.ShowAsync(UIs.WndPictogram).SuppressCancellationThrow();
            }

            // When the guide check returns false the mask is shown right away, before any
            // question.
            if (!AppCore.Facade.GetProxy<GameProxy>("GameProxy").HLHasBossDefenceGuide())
            {
                ShowClickMask();
            }
        }

        private void UpdateAdap()
        {
            AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui",_closeButton.transform.parent.GetComponent<Babybus.Evo.ScreenAdapter.SafeAreaAdaptiveContainer>());
        }

        public void ShowQuestion(Vector3 bornPos)
        {
            transform.SetAsLastSibling();
            // The pictogram window is then moved above this panel, so the last call decides which
            // one draws on top.
            AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer).Find("UI_Wnd_Pictogram(Clone)").SetAsLastSibling();

            // The whole question group appears at the world position given by the caller.
            _questionPanelPoint.position = bornPos;
            Log.Info("显示答题面板");
            GenerateQuestion();
            ShowClickMask();
            _questionPanelPoint.gameObject.SetActive(true);
        }

        public void HideQuestion()
        {
            // Invalidates the delayed continuation of any click still waiting, so it will not
            // reopen input on a hidden panel.
            _currentShowIndex++;
            Log.Info("隐藏答题面板");
            _questionPanelPoint.gameObject.SetActive(false);
            _barWidget.StopRead();
            HideTipPicture();
            HideClickMask();
        }

        public void ShowCloseButton()
        {
            _closeButton.ShowButton();
            UpdateAdap();
            // The app's own back button is hidden while this close button shows; HideCloseButton
            // sends the reverse notification.
            AppCore.Facade.SendNotification("appcmd_hide_back");
        }

        public void HideCloseButton()
        {
            _closeButton.HideButton();     
            AppCore.Facade.SendNotification("appcmd_show_back");
        }

        public void ShowClickMask()
        {
            _clickMask.SetActive(true);
        }

        public void HideClickMask()
        {
            _clickMask.SetActive(false);
        }
        
        private void CloseCallback()
        {
            // Closing the panel is reported as a failed question, not as a plain hide.
            AppCore.Facade.SendNotification("hllandbossattackcmds_defence_question_fail");
        }

        private void GenerateQuestion()
        {
            SetQuestionWord();
            Log.Info($"类型：{_targetQuestionType}  目标字：{_targetWord.WORD} ");
            // The words are shuffled, so the right answer's slot changes between rounds.
            _options = GetWordItems(_targetWord, _optionWidget.Length);
            _options.OutOfOrder();
            // The bar is shown before the options and starts reading immediately.
            _barWidget.ShowBar(_targetQuestionType, _targetWord);

            for (var i = 0; i < _options.Count; i++)
            {
                Log.Info($"随机出选项字：{_options[i]}");
                _optionWidget[i].ShowOption(_options[i]);
            }
        }

        private void SetIsCanInteractive(bool isCan)
        {
            _barWidget.SetIsCanClick(isCan);

            for (var i = 0; i < _optionWidget.Length; i++)
            {
                _optionWidget[i].SetIsCanClick(isCan);
            }
        }

        private async void ClickCallback(HlLandDefenceQuestionOptionWidget option)
        {
            // Records the round so the code after the delay can tell whether HideQuestion ran in
            // between.
            var idx = _currentShowIndex;
            Log.Info($"点击回调--{option.GetCurrentWord()}", Color.green);
            // All input is locked until the feedback finishes.
            SetIsCanInteractive(false);
            var isSuccess = _barWidget.CheckIsRight(option.GetCurrentWord());
            // The prompt loop is stopped so it does not talk over the feedback voice.
            _barWidget.StopRead();
            option.SetAnswerState(isSuccess);
            PlayOptionSound(isSuccess);
            // The feedback voice's length becomes the delay before the round continues.
            var time = PlayOptionVoice(isSuccess);

            if (isSuccess)
            {
                // A first notification goes out at once; the final success notification follows
                // after the delay.
                AppCore.Facade.SendNotification("hllandbossattackcmds_pre_defence_question_success");
                HideTipPicture();
                // The returned word is ignored; the call is made for the bar's answered text and
                // one-shot audio.
                _barWidget.GetRightWord();
            }
            else
            {
                ShowTipPicture();
                // The wrong option shrinks away, leaving the remaining ones for the retry.
                option.HideOption();
            }

            await UniTask.DelaySeconds(time);

            // The panel may be disposed during the delay; nothing else may run then.
            if (IsDisposed)
            {
                return;
            }

            if (isSuccess)
            {
                AppCore.Facade.SendNotification("hllandbossattackcmds_defence_question_success");
            }
            else
            {
                // Only when no HideQuestion happened during the delay are input and the prompt
                // restored.
                if (idx == _currentShowIndex)
                {
                    SetIsCanInteractive(true);
                    _barWidget.ReadWord();
                }
            }
        }

        private float PlayOptionVoice(bool isSuccess)
        {
            float time = 0f;

            if (isSuccess)
            {
                // The duration comes from the clip returned by the voice player.
                time = Audio.Voice.Play("homeland.seg/audio/voice/vjld00041.ogg").Length;
            }
            else
            {
                time = Audio.Voice.Play("homeland.seg/audio/voice/vjld00015.ogg").Length;
            }

            return time;
        }

        private void PlayOptionSound(bool isSuccess)
        {
            if (isSuccess)
            {
                Audio.Sound.Play("_com/audio/sound/sfxcgty01002.ogg");
            }
            else
            {
                Audio.Sound.Play("_com/audio/sound/sfxcgty01003.ogg");
            }
        }

        protected HlLandDefenceQuestionPanelWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
