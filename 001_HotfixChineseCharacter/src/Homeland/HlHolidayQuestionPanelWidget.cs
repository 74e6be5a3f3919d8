/*
 * Runs the holiday quiz panel. Initialize builds a progress row, a question bar and three option
 * buttons, and InitQuestionPanelData reveals the holiday's prop. ShowQuestion positions the board,
 * generates a question and shows it. An option click disables input, scores the answer on the bar
 * and the progress row, and plays feedback. After delays it tells the holiday's commands through
 * Facade that the question has ended. The inherited _targetWord, _targetQuestionType and _options
 * carry the current question from GenerateQuestion to the click handling.
 */
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using XPI;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHolidayQuestionPanelWidget : HlQuestionPanelWidget
    {
        
        /// <summary>
        /// Selects the prop and notifications; in every switch here, any value other than 端午节 or
        /// 游泳比赛 does nothing.
        /// </summary>
        private HolidayType _holidayType;
        private QuestionType _questionType;
        private HlHolidayQuestionProgressWidget _progressWidget;
        private HlHolidayQuestionBarWidget _barWidget;
        private HlHolidayQuestionOptionWidget[] _optionWidget;
        private HlNormalClickBaseWidget _clickBack;
        private RectTransform _movePanel;
        private Image _bgMask;

        protected override void Initialize()
        {
            base.Initialize();
            _progressWidget = AddWidget<HlHolidayQuestionProgressWidget>(BaseView.FindObject("题目进度", transform).transform);
            _progressWidget.InitProgress();
            
            _barWidget = AddWidget<HlHolidayQuestionBarWidget>(BaseView.FindObject("答题板位置/题目", transform).transform);
            _barWidget.InitBar();

            // Three buttons, matching GetWordItems(_targetWord, 3) and the children 选项1 to 选项3.
            _optionWidget = new HlHolidayQuestionOptionWidget[3];
            var normalColor = new Color(0.39f, 0.6f, 1.0f);
            var wrongColor = new Color(0.988f, 0.529f, 0.525f);
            var rightColor = new Color(0.522f, 0.827f, 0.369f);

            for (int i = 0; i < _optionWidget.Length; i++)
            {
                // The child path uses i+1, so i=0 finds 答题板位置/选项1.
                _optionWidget[i] = AddWidget<HlHolidayQuestionOptionWidget>(BaseView.FindObject(string.Format("答题板位置/选项{0}", (i + 1)), transform).transform);
                _optionWidget[i].InitOption(normalColor,wrongColor,rightColor,ClickCallback);
            }

            _clickBack = AddWidget<HlNormalClickBaseWidget>(BaseView.FindObject("SafeArea/Back", transform).transform);
            _clickBack.SetClickCallback(OnClickCallback);
            // The back button stays hidden until ShowQuestion and is hidden again by
            // HideQuestionPanel.
            _clickBack.HideButton();
        }

        public void InitQuestionPanelData(HolidayType holidayType)
        {
            _holidayType = holidayType;
            switch (_holidayType)
            {
                case HolidayType.端午节:
                    BaseView.FindObject("答题板位置/道具/汉字主版本_精灵岛节日_端午节_超市_生牛肉粽子", transform).SetActive(true);
                    break;
                case HolidayType.游泳比赛:
                    BaseView.FindObject("答题板位置/道具/汉字主版本_游泳比赛_游泳_火箭", transform).SetActive(true);
                    break;
            }
        }
        
        public void StartGameState()
        {
            //显示进度
            ShowProgress();
            _progressWidget.ResetSetAllNormal();
           
        }

        public void ReStartGameState()
        {
            //显示进度
            ShowProgress();
            // Same steps as StartGameState: show the progress row and reset every point with its
            // counts.
            _progressWidget.ResetSetAllNormal();
            
        }

        public void ShowQuestion(Vector3 showPos)
        {
            Log.Info("显示答题面板");
            //调调调参，适配台子和秒表
            showPos.z = -200f;
            // Only x and y come from the caller; z is forced to -200 before the board moves.
            _movePanel.position = showPos;
            //出题
            GenerateQuestion();
            //面板出现
            _movePanel.gameObject.SetActive(true);
            _clickBack.ShowButton();
            _bgMask.enabled = true;
            // Adaptation runs after activation, once the board is visible.
            UpdateAdap();
        }
        
        private void UpdateAdap()
        {
            // Hands the SafeArea container to the screen adaptation command.
            Facade.SendNotification("screenadaptivecmds_adapt_ui", BaseView.FindObject("SafeArea", transform).GetComponent<SafeAreaAdaptiveContainer>());
        }
        
        public void SetIsCanInteractive(bool isCan)
        {
            // The bar and all three options are switched together.
            _barWidget.SetIsCanClick(isCan);
            for (int i = 0; i < _optionWidget.Length; i++)
            {
                _optionWidget[i].SetIsCanClick(isCan);
            }
        }

        public void HideQuestionPanel()
        {
            _bgMask.enabled = false;
            _movePanel.gameObject.SetActive(false);
            _clickBack.HideButton();
        }

        private void GenerateQuestion()
        {
            //设置问题
            SetQuestionWord();
            // Reads _targetQuestionType and _targetWord, which SetQuestionWord has just set.
            Log.Info(string.Format("类型：{0}  目标字：{1} ", _targetQuestionType, _targetWord.WORD));
            _options = GetWordItems(_targetWord, 3);
            //乱序添加到界面显示
            ChineseCharacterUtility.OutOfOrder(_options);
            _barWidget.ShowBar(_targetQuestionType,_targetWord);
            // Fills by _options.Count, which must not exceed the three buttons.
            for (int i = 0; i < _options.Count; i++)
            {
                _optionWidget[i].ShowOption(_options[i]);
            }
        }
        private async void ClickCallback(HlHolidayQuestionOptionWidget option)
        {
            Log.Info("点击回调--" + option.GetCurrentWord(), Color.green);
            
            // Input is disabled first, so a second click cannot score the same question again.
            SetIsCanInteractive(false);
            //判断对错
            var isSuccess = _barWidget.CheckIsRight(option.GetCurrentWord());
            // The loop must stop before GetRightWord, otherwise a sounding clip leaves _isPlaying
            // true and ReadWord skips the single readout.
            _barWidget.StopRead();
            option.SetAnswerState(isSuccess);
            // Advances the progress row; CheckIsLast and IsAllRight later include this answer.
            _progressWidget.SetAnswerState(isSuccess);
            if (isSuccess)
            {
                Audio.Sound.Play("_com/audio/sound/sfxcgty01002.ogg");
                _barWidget.GetRightWord();
            }
            else
            {
                //播放独立的“回答错误”，自动把外侧的点击声跳过。
                Audio.Sound.Play("_com/audio/sound/sfxcgty01003.ogg");
                // On a wrong answer, for a 2.0 s voice clip the correct option is revealed about
                // 0.5 + 2.0 + 0.2 = 2.7 s after the click.
                await UniTask.DelaySeconds(0.5f, ignoreTimeScale: false).SuppressCancellationThrow();
                // Each await is followed by a dispose check, since the panel can close meanwhile.
                if (IsDisposed) return;
                await UniTask.DelaySeconds(Audio.Voice.Play("homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vcs05007.ogg").Length + 0.2f, ignoreTimeScale: false).SuppressCancellationThrow();
                if (IsDisposed) return;
                var right = _barWidget.GetRightWord();
                for (int i = 0; i < _options.Count; i++)
                {
                    // Highlights the first option whose text equals the answer.
                    if (_optionWidget[i].AutoSetRightState(right))
                    {
                        break;
                    }
                }
            }
            // Waits one more second so the feedback stays visible before the panel is closed.
            await UniTask.DelaySeconds(1f, ignoreTimeScale: false).SuppressCancellationThrow();
            if (IsDisposed) return;
            OnClickPreformEnd(isSuccess);
        }
        private void OnClickPreformEnd(bool isSuccess)
        {
            // Each holiday gets a hide notification and then an exit notification with the result,
            // whether this was the last question, and whether all were right. Swimming also
            // records the answer.
            switch (_holidayType)
            {
                case HolidayType.端午节:
                    Facade.SendNotification("homelanddragonboatcmds_hide_question_panel");
                    Facade.SendNotification("homelanddragonboatcmds_exit_question",isSuccess,_progressWidget.CheckIsLast(),_progressWidget.IsAllRight());
                    break;
                case HolidayType.游泳比赛:
                    Facade.SendNotification("homelandswimminggamecmds_hide_question_panel");
                    Facade.SendNotification("homelandswimminggamecmds_exit_question",isSuccess,_progressWidget.CheckIsLast(),_progressWidget.IsAllRight());
                    Facade.GetProxy<HlSwimmingGameProxy>("HlSwimmingGameProxy").UpdateAnswerData(_targetWord.WORD,isSuccess);
                    break;
            }
        }
        
        private void ShowProgress()
        {
            _progressWidget.gameObject.SetActive(true);
        }

        public void HideProgress()
        {
            _progressWidget.gameObject.SetActive(false);
        }
        
        private void OnClickCallback()
        {
            // The back button asks the current holiday's command to show its back panel.
            switch (_holidayType)
            {
                case HolidayType.端午节:
                    Facade.SendNotification("homelanddragonboatcmds_show_cheat_back_panel");
                    break;
                case HolidayType.游泳比赛:
                    Facade.SendNotification("homelandswimminggamecmds_show_cheat_back_panel");
                    break;
            }
        }
        
        #region GenerateCode
        protected HlHolidayQuestionPanelWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The board itself is moved and toggled, while the root image acts as a mask, enabled
            // only while a question shows.
            _movePanel = BaseView.FindObject("答题板位置", transform).GetComponent<RectTransform>();
            _bgMask = transform.GetComponent<Image>();
        }
        #endregion
    }
}
