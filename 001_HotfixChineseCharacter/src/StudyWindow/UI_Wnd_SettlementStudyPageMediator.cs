/*
 * Shows a list of words one at a time on a settlement study page, using two panel widgets that
 * trade roles as the current and the waiting panel. OnShowed reads the word array from the view
 * data and shows the first word. It then sends a studywindowcmds_next_step notice, which
 * HandleNotices passes to OnNextStep to drive the current panel step by step. MoveStep slides the
 * panels, swaps their references and moves _currentWordIndex. The _isMoving flag keeps moves and
 * closing from overlapping. Closing resets both panels, unloads the asset catalog for the lesson
 * of each word shown, hides the window and sends follow-up notifications.
 */
using System;
using System.Collections.Generic;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using PureMVC.Interfaces;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StudyWindow
{
    public class UI_Wnd_SettlementStudyPageMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_SettlementStudyPageMediator";
        /// <summary>
        /// Set with an `as` cast, so it is null if the view component is of another type.
        /// </summary>
        private readonly UI_Wnd_SettlementStudyPageView _view;

        /// <summary>
        /// 学习弹窗列表
        /// </summary>
        private StStudyWindow[] _studyPanels;

        /// <summary>
        /// 当前学习弹窗
        /// </summary>
        private StStudyWindow _currentPanel;

        /// <summary>
        /// 准备学习弹窗
        /// </summary>
        private StStudyWindow _preparePanel;

        /// <summary>
        /// 学习字
        /// </summary>
        private string[] _words;

        /// <summary>
        /// 当前学字的序号
        /// </summary>
        private int _currentWordIndex;

        /// <summary>
        /// 已显示的学字，均需卸载
        /// </summary>
        private List<string> _hasShowedWords;

        /// <summary>
        /// 是否在切换中，需要同步，所以不能用IsPlaying
        /// </summary>
        private bool _isMoving;

        public UI_Wnd_SettlementStudyPageMediator(object viewComponent) : base(NAME, viewComponent)
        {
            this._view = viewComponent as UI_Wnd_SettlementStudyPageView;
        }

        public override void OnInitData()
        {
            // Registered when the data is set up and removed by the name "StudyWindowProxy" in
            // OnRemoved, so the proxy lives only as long as this mediator.
            AppCore.Facade.RegisterSceneProxy(new StudyWindowProxy());
        }

        public override void OnInitWidget()
        {
            // Exactly two panels are created; the page only ever needs one visible panel and one
            // waiting off to the side.
            this._studyPanels = new StStudyWindow[2];
            Transform tra = this._view.transform.Find("学习弹窗1");
            this._studyPanels[0] = this.AddWidget<StStudyWindow>(tra);
            tra = this._view.transform.Find("学习弹窗2");
            this._studyPanels[1] = this.AddWidget<StStudyWindow>(tra);
            for (int i = 0; i < this._studyPanels.Length; i++)
            {
                // Both fields start null, so the first panel becomes current and the second
                // becomes the waiting panel. After this, only ChangePanel swaps them. Every
                // panel's close callback leads to OnClickCloseButton.
                if (this._currentPanel == null)
                {
                    this._currentPanel = this._studyPanels[i];
                }
                else if (this._preparePanel == null)
                {
                    this._preparePanel = this._studyPanels[i];
                }

                this._studyPanels[i].SetClickCloseCallBack(OnClickCloseButton);
            }
        }

        protected override void OnRegistered()
        {
            this._view.NextButton_Button.onClick.AddListener(this.OnClickNextButton);
            this._view.LastButton_Button.onClick.AddListener(this.OnClickLastButton);
        }

        protected override void OnRemoved()
        {
            // RemoveAllListeners clears every listener on these buttons, not only the two added in
            // OnRegistered.
            this._view.NextButton_Button.onClick.RemoveAllListeners();
            this._view.LastButton_Button.onClick.RemoveAllListeners();

            AppCore.Facade.RemoveProxy("StudyWindowProxy");

            // Uses the same condition as the registration in OnShowed.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add("studywindowcmds_next_step");
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            if (name == "studywindowcmds_next_step")
            {
                // args[0] must be a StudyStep, or the cast throws.
                this.OnNextStep((StudyStep)args[0]);
            }
        }

        public override void OnShowed()
        {
            // A word list is accepted only when the first data slot holds a string[].
            if (this._view.data != null && this._view.data.Length > 0)
            {
                if (this._view.data[0] is string[])
                {
                    this._words = this._view.data[0] as string[];
                }
            }

            // With no words the window hides itself and reports the close without touching the
            // panels or the escape handler.
            if (this._words == null || this._words.Length == 0)
            {
                AppCore.UI.Hide(UIs.WndSettlementStudyPage);
                this.SendNotification("_segmentsettlementcmds_close_settlement_study_window");
                return;
            }

            this._currentWordIndex = 0;

            if (this._hasShowedWords == null)
            {
                this._hasShowedWords = new List<string>();
            }

            // Cleared on every show, so closing unloads only the words seen in this session.
            this._hasShowedWords.Clear();
            string word = this._words[this._currentWordIndex];
            this._currentPanel.RefershWord(word);

            if (!this._hasShowedWords.Contains(word))
            {
                this._hasShowedWords.Add(word);
            }

            // Parks the waiting panel at NextPos, away from the middle. Move sets its start
            // position again before each slide.
            this._preparePanel.transform.position = this._view.NextPos.position;
            ShowLastAndNextButton();
            // 播放开启学习窗口语音
            Audio.Sound.PlayAsync("settlement.seg/audio/sound/sfxcgty01037.ogg", Token);
            //读1字
            this.SendNotification("studywindowcmds_next_step", StudyStep.动画);
            // The notice above starts the step chain for the first word through HandleNotices and
            // OnNextStep.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// 显示上/下一便按钮
        /// </summary>
        private void ShowLastAndNextButton()
        {
            // Buttons are hidden by scaling them to zero rather than deactivating them. For
            // example, with 3 words, index 0 hides Last and shows Next, index 1 shows both, and
            // index 2 shows Last and hides Next.
            if (this._words.Length == 1)
            {
                this._view.LastButton.transform.localScale = Vector3.zero;
                this._view.NextButton.transform.localScale = Vector3.zero;
            }
            else
            {
                if (this._currentWordIndex == 0)
                {
                    this._view.LastButton.transform.localScale = Vector3.zero;
                    this._view.NextButton.transform.localScale = Vector3.one;
                }
                else if (this._currentWordIndex + 1 == this._words.Length)
                {
                    this._view.LastButton.transform.localScale = Vector3.one;
                    this._view.NextButton.transform.localScale = Vector3.zero;
                }
                else
                {
                    this._view.LastButton.transform.localScale = Vector3.one;
                    this._view.NextButton.transform.localScale = Vector3.one;
                }
            }
        }

        /// <summary>
        /// 切换当前学习窗口引用
        /// </summary>
        private void ChangePanel()
        {
            // Plain swap of the two references; the panels' positions are changed only by Move.
            StStudyWindow tempPanel = this._currentPanel;
            this._currentPanel = this._preparePanel;
            this._preparePanel = tempPanel;
        }

        private void Move(bool isMoveNext)
        {
            // Going next, the waiting panel jumps to NextPos, the current panel slides to LastPos
            // and the waiting panel slides to MiddlePos, each over 0.5 s. Going back mirrors the
            // two end points. SetLink ties each tween to its panel's GameObject.
            this._preparePanel.transform.position = isMoveNext ? this._view.NextPos.position : this._view.LastPos.position;
            this._currentPanel.transform.DOMove(isMoveNext ? this._view.LastPos.position : this._view.NextPos.position, 0.5f).SetLink(this._currentPanel.gameObject);
            this._preparePanel.transform.DOMove(this._view.MiddlePos.position, 0.5f).SetLink(this._preparePanel.gameObject);
        }

        private async void MoveStep(bool isNext)
        {
            // _isMoving is set before the first await, so a second click in the same frame returns
            // here.
            if (this._isMoving)
            {
                return;
            }

            this._isMoving = true;

            this._view.Mask.SetActive(true);
            Audio.Voice.StopAll(false, true);
            this._currentPanel.ClosePen();
            this._currentPanel.CloseGuide();
            // The target index is the current index plus or minus one. Callers check the bounds
            // before calling, so this index stays in range.
            this._preparePanel.RefershWord(this._words[isNext ? this._currentWordIndex + 1 : this._currentWordIndex - 1]);
            if (!this._hasShowedWords.Contains(this._preparePanel.currentWord))
            {
                this._hasShowedWords.Add(this._preparePanel.currentWord);
            }

            Move(isNext);
            // 动画
            await UniTask.Delay(TimeSpan.FromSeconds(0.6f), false, PlayerLoopTiming.Update, Token)
                .SuppressCancellationThrow();
            // The 0.6 s wait is longer than the 0.5 s tweens, so the slide finishes before the
            // swap. Cancellation is suppressed rather than thrown, so this Destroyed check is what
            // stops work on a torn-down page.
            if (Destroyed)
            {
                return;
            }

            // Resets the outgoing panel before ChangePanel makes it the waiting panel.
            this._currentPanel.SetDefaultState();
            // 切换窗口
            ChangePanel();
            // The flag is cleared before the index changes, but the rest of the method runs
            // synchronously, so no click can slip in between.
            this._isMoving = false;

            // 更改index
            this._currentWordIndex = isNext ? this._currentWordIndex + 1 : this._currentWordIndex - 1;

            // 改变上一个/下一个按钮
            ShowLastAndNextButton();
            // The Mask stays active from the start of the move until the new word is in place and
            // its step chain is about to start.
            this._view.Mask.SetActive(false);
            // 播放下一字程序
            this.SendNotification("studywindowcmds_next_step", StudyStep.动画);
        }

        /// <summary>
        /// 点击关闭按钮
        /// </summary>
        private void OnClickCloseButton()
        {
            // Ignored during a slide, so the panels are never reset or unloaded halfway through a
            // swap.
            if (this._isMoving)
            {
                return;
            }

            this._view.NextButton.transform.localScale = Vector3.zero;
            this._view.LastButton.transform.localScale = Vector3.zero;
            this._currentPanel.CloseGuide();
            this._preparePanel.CloseGuide();
            for (int i = 0; i < this._studyPanels.Length; i++)
            {
                this._studyPanels[i].SetDefaultState();
            }

            // 关闭弹窗
            Audio.Voice.StopAll(false, true);
            // 播放点击
            Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01001.ogg", Token);
            // Each shown word is looked up as a WordLibrary entry, and its lesson's segment
            // catalog is unloaded. Two words from the same lesson unload the same catalog name
            // twice.
            SegmentProxy segProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            var assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            //卸载学习窗口的材质包
            for (int i = 0; i < this._hasShowedWords.Count; i++)
            {
                WordLibrary wordLibrary = Finder.Get<WordLibrary>(this._hasShowedWords[i]);
                assetUtilityProxy.UnloadSegmentCatalog(segProxy.GetLessonSegmentCatalogName(wordLibrary.Lesson));
            }

            // Cleared so that another close does not unload these catalogs again.
            this._hasShowedWords.Clear();

            AppCore.UI.Hide(UIs.WndSettlementStudyPage);
            // 开启新的自然拼读和笔顺检查窗口
            AppCore.Facade.SendNotification("homelandholidaycmds_open_all_settlement_check");

            this.SendNotification("_segmentsettlementcmds_close_settlement_study_window");

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// 点击上一个按钮
        /// </summary>
        private void OnClickLastButton()
        {
            // This bounds check and the one in OnClickNextButton keep MoveStep's index arithmetic
            // in range.
            if (this._currentWordIndex == 0)
            {
                return;
            }

            if (this._isMoving)
            {
                return;
            }

            MoveStep(false);
        }

        /// <summary>
        /// 点击下一个按钮
        /// </summary>
        private void OnClickNextButton()
        {
            if (this._currentWordIndex + 1 >= this._words.Length)
            {
                return;
            }

            if (this._isMoving)
            {
                return;
            }

            MoveStep(true);
        }

        private void OnNextStep(StudyStep step)
        {
            switch (step)
            {
                // Each step calls one action on the current panel. 词1, 词2 and 句子 share one call
                // that passes the step on. Steps not listed do nothing.
                case StudyStep.动画:
                    this._currentPanel.AutoPlayWordAnimation();
                    break;
                case StudyStep.词1:
                case StudyStep.词2:
                case StudyStep.句子:
                    this._currentPanel.AutoPlayWordGroupVoice(step);
                    break;
                case StudyStep.写字按钮:
                    this._currentPanel.AutoClickWriteTypeBuutton();
                    break;
                case StudyStep.练习:
                    this._currentPanel.AutoClickExerciseTypeBuutton();
                    break;
                case StudyStep.下一个:
                    // 下一个 ends one word's chain, either moving on or closing.
                    ToNextWord();
                    break;
            }
        }

        private async void ToNextWord()
        {
            this._view.Mask.SetActive(true);
            // After a 0.2 s pause, the last word closes the page and any other word goes through
            // OnClickNextButton, which returns at once while _isMoving is set.
            await UniTask.Delay(TimeSpan.FromSeconds(0.2f), false, PlayerLoopTiming.Update, Token);

            if (this._currentWordIndex + 1 >= this._words.Length)
            {
                OnClickCloseButton();
            }
            else
            {
                OnClickNextButton();
            }

            this._view.Mask.SetActive(false);
        }

        /// <summary>
        /// Escape takes the same close path as the close button and returns true.
        /// </summary>
        private bool OnPressEscape()
        {
            OnClickCloseButton();
            return true;
        }
    }
}
