/*
 * Keeps a step progress bar in step with learning notices. OnInitData swaps two bar children when
 * plan B is on, wires the two bubble buttons and calls OnInitBar. OnInitBar builds one widget per
 * entry of CharacterLearningProxy.LearningSteps, centres the widgets, places arrows between them
 * and sizes the background. HandleNotices then routes each notice it listens for to one of these
 * jobs: sliding the bar, marking the current step, rebuilding the bar, or showing, hiding and
 * removing the lock and permission bubbles of the 读 step. The flags _isShowing, _isShowInfo and
 * _isShowingPermissionInfo make repeated show or hide notices have no further effect.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class UI_Frm_StepProgressBarMediator : ViewMediator
    {
        #region 成员变量
        public const string NAME = nameof(UI_Frm_StepProgressBarMediator);
        readonly UI_Frm_StepProgressBarView _view;
        private StepProgressItemWidget[] _steps;
        private RectTransform[] _arrows;
        /// <summary>
        /// Mirrors _steps.Length; _arrows then holds _length - 1 entries and stays null when there
        /// is only one step.
        /// </summary>
        private int _length;
        private bool _isShowing;
        /// <summary>
        /// _showY is the bar's authored anchored Y; _hideY, set in OnRegistered, is 250 units above
        /// it.
        /// </summary>
        private float _showY;
        private float _hideY;
        /// <summary> 是否是方案B </summary>
        private bool _isStepOrderPlanB;
        /// <summary> 是否展示弹出权限说明 </summary>
        private bool _isShowingPermissionInfo;
        /// <summary> 是否在展示阅读步骤锁定弹窗 </summary>
        private bool _isShowInfo;
        #endregion

        #region 生命周期
        public UI_Frm_StepProgressBarMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_StepProgressBarView;
        }

        public override List<string> ListenNotices()
        {
            List<string> result = new List<string>();
            result.Add(CharacterLearningCmds.UPDATE_LEARNING_STATE);
            result.Add(CharacterLearningCmds.SHOW_STEP_PROGRESS_BAR);
            result.Add(CharacterLearningCmds.HIDE_STEP_PROGRESS_BAR);
            result.Add(CharacterLearningCmds.RESET_STEP_PROGRESS_BAR);
            result.Add(CharacterLearningCmds.SET_UNLOCK_STEP);
            result.Add(CharacterLearningCmds.SHOW_LOCK_STEP_INFO);
            result.Add(CharacterLearningCmds.HIDE_LOCK_STEP_INFO);
            result.Add(CharacterLearningCmds.SHOW_READ_PERMISSION_INFO);
            result.Add(CharacterLearningCmds.HIDE_READ_PERMISSION_INFO);
            return result;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                // Every notice that reads args[0] expects a boxed LearningState; any other type
                // throws on the cast.
                case CharacterLearningCmds.UPDATE_LEARNING_STATE:
                    UpdateStep((LearningState)args[0], true);
                    break;
                case CharacterLearningCmds.SHOW_STEP_PROGRESS_BAR:
                    this.Show();
                    break;
                case CharacterLearningCmds.HIDE_STEP_PROGRESS_BAR:
                    this.Hide();
                    break;
                case CharacterLearningCmds.RESET_STEP_PROGRESS_BAR:
                    this.ResetBar((LearningState)args[0]);
                    break;
                case CharacterLearningCmds.SET_UNLOCK_STEP:
                    this.UnlockStep((LearningState)args[0]);
                    break;
                case CharacterLearningCmds.SHOW_LOCK_STEP_INFO:
                    this.ShowLockInfo((LearningState)args[0]);
                    break;
                case CharacterLearningCmds.HIDE_LOCK_STEP_INFO:
                    this.HideLockInfo((LearningState)args[0]);
                    break;
                case CharacterLearningCmds.SHOW_READ_PERMISSION_INFO:
                    // The permission bubble is skipped when IsForeignChannel or IsHarmony returns
                    // true.
                    if (ChineseCharacterUtility.IsForeignChannel() || ChineseCharacterUtility.IsHarmony()) return;
                    ShowReadPermissionInfo();
                    break;
                case CharacterLearningCmds.HIDE_READ_PERMISSION_INFO:
                    HideReadPermissionInfo();
                    break;
            }
        }

        public override void OnInitData()
        {
            ComUtilityPorxy proxy = AppCore.Facade.GetProxy<ComUtilityPorxy>(ComUtilityPorxy.NAME);
            _isStepOrderPlanB = proxy.IsLearningStepConfigB;
            if (_isStepOrderPlanB)
            {
                // Plan B swaps the anchored positions of bar children 3 and 4 and moves child 4 to
                // index 3, so the two trade places while index 0 (background) and indices 5 and up
                // (arrows) stay the same.
                var readStepTrans = _view.Bar.transform.GetChild(3).GetComponent<RectTransform>();
                var writeStepTrans = _view.Bar.transform.GetChild(4).GetComponent<RectTransform>();

                var tempReadPos = readStepTrans.anchoredPosition;
                var tempWritePos = writeStepTrans.anchoredPosition;
                readStepTrans.anchoredPosition = tempWritePos;
                writeStepTrans.anchoredPosition = tempReadPos;
                writeStepTrans.SetSiblingIndex(3);
            }
            _view.PermissionBubble_Button.onClick.AddListener(ShowPermissionWindow);
            _view.InfoBubble_Button.onClick.AddListener(ClickReadLockStep);
            // Runs after the plan B swap, so the bar is built on the final hierarchy.
            OnInitBar();
        }
        public override void OnInitWidget()
        {

        }

        protected override void OnRegistered()
        {
            // The bar starts parked at _hideY and not marked as showing, so the first SHOW notice
            // slides it in.
            _isShowing = false;
            Vector2 anchoredPosition = _view.Bar.anchoredPosition;
            _showY = anchoredPosition.y;
            _hideY = _showY + 250;
            anchoredPosition.y = _hideY;
            _view.Bar.anchoredPosition = anchoredPosition;
        }
        #endregion
        #region Function
        private void OnInitBar()
        {
            CharacterLearningProxy proxy = AppCore.Facade.GetProxy<CharacterLearningProxy>(CharacterLearningProxy.NAME);
            var learningSteps = proxy.LearningSteps;
            _length = learningSteps.Length;
            // Example with padding 182: four steps (even count) give x = -273, -91, 91, 273 with
            // arrows at -182, 0, 182; three steps give -182, 0, 182 with arrows at -91, 91.
            int padding = 182;
            int midLength = _length / 2;
            int remainder = _length % 2;
            _steps = new StepProgressItemWidget[_length];
            if (_length > 1)
                _arrows = new RectTransform[_length - 1];
            for (int i = 0; i < _length; i++)
            {
                // Steps are found by child name equal to the enum value's ToString, while arrows
                // are taken by child index starting at 5.
                _steps[i] = AddWidget<StepProgressItemWidget>(_view.Bar.transform.Find(learningSteps[i].ToString()));
                _steps[i].Init(learningSteps[i]);
                float x;
                if (remainder == 0)
                    x = (i - midLength + 0.5f) * padding;
                else
                    x = (i - midLength) * padding;
                _steps[i].SetAnchoredPositionX(x);
                _steps[i].Show();
                if (i + 1 < _length)
                {
                    _arrows[i] = _view.Bar.transform.GetChild(i + 5).GetComponent<RectTransform>();
                    var temp = _arrows[i].anchoredPosition;
                    temp.x = x + padding * 0.5f;
                    _arrows[i].anchoredPosition = temp;
                    _arrows[i].gameObject.SetActive(true);
                }
            }
            var backgroundRect  = _view.Bar.transform.GetChild(0).GetComponent<RectTransform>();
            var size = backgroundRect.sizeDelta;
            if (_length > 2)
            {
                // The width is 160 per step, plus 40 when there are more than two steps: 4 steps
                // give 680, 3 give 520 and 2 give 320.
                size.x = _length * 160 + 40;
            }
            else
            {
                size.x = _length * 160;
            }
            backgroundRect.sizeDelta = size;
            for (int i = 0; i < _steps.Length; i++)
            {
                // Only the first 读 step is checked. When the proxy reports IsLockRead, that step
                // gets a lock with ClickLockStep as its handler, and notifications announce the
                // lock and its info bubble.
                if (_steps[i].stepType == LearningState.读)
                {
                    if (proxy != null && proxy.IsLockRead)
                    {
                        _steps[i].InitLockState(ClickLockStep);
                        _steps[i].ShowLock();
                        SendNotification(CharacterLearningCmds.SHOW_LOCK_STEP, LearningState.读);
                        SendNotification(CharacterLearningCmds.SHOW_LOCK_STEP_INFO, LearningState.读);
                    }
                    break;
                }
            }
        }
        private void Show()
        {
            if (!_isShowing)
            {
                _isShowing = true;
                // DOKill stops a slide still running the other way before the new 0.5 s tween
                // starts; SetLink ties the tween to the bar's GameObject.
                _view.Bar.DOKill();
                _view.Bar.DOAnchorPosY(_showY, 0.5f).SetLink(_view.Bar.gameObject);
            }
        }

        private void Hide()
        {
            if (_isShowing)
            {
                _isShowing = false;
                _view.Bar.DOKill();
                _view.Bar.DOAnchorPosY(_hideY, 0.5f).SetLink(_view.Bar.gameObject);
            }
        }

        private void UpdateStep(LearningState state, bool isPlayAudio)
        {
            // States at or below (LearningState)(-1) are ignored entirely.
            if (state > (LearningState)(-1))
            {
                // index ends as the last step whose type equals state, or 0 when none match; in
                // that case no step is marked current and steps 1 onward become unfinished.
                int index = 0;
                for (int i = 0; i < _length; i++)
                {
                    if (_steps[i].stepType == state)
                    {
                        index = i;
                        _steps[i].SetCurrent();
                        // When the first step is current, the arrow after it shows its child 0
                        // form.
                        if (index == 0 && _length > 1)
                        {
                            _arrows[i].GetChild(0).gameObject.SetActive(true);
                            _arrows[i].GetChild(1).gameObject.SetActive(false);
                        }
                    }
                }
                // Example with steps 认, 学, 写, 读 and state 写: index is 2, steps 0 and 1 become
                // finished and arrows 0 and 1 switch to child 1, and step 3 becomes unfinished;
                // arrow 2 is left as it was, and the last step has no arrow.
                for (int i = 0; i < index; i++)
                {
                    _steps[i].SetFinished();
                    if (i < _length - 1 && _length > 1)
                    {
                        _arrows[i].GetChild(0).gameObject.SetActive(false);
                        _arrows[i].GetChild(1).gameObject.SetActive(true);
                    }
                }
                for (int i = index + 1; i < _length; i++)
                {
                    _steps[i].SetUnfinished();
                    if (i < _length - 1 && _length > 1)
                    {
                        _arrows[i].GetChild(0).gameObject.SetActive(true);
                        _arrows[i].GetChild(1).gameObject.SetActive(false);
                    }
                }
                // Each of the four states plays its own voice clip; any other value plays nothing.
                if (isPlayAudio)
                {
                    switch (state)
                    {
                        case LearningState.认:
                            Audio.Voice.Play("_segment#characterlearningmanager/audio/voice/vxzty001.ogg");
                            break;
                        case LearningState.学:
                            Audio.Voice.Play("_segment#characterlearningmanager/audio/voice/vxzty002.ogg");
                            break;
                        case LearningState.写:
                            Audio.Voice.Play("_segment#characterlearningmanager/audio/voice/vxzty004.ogg");
                            break;
                        case LearningState.读:
                            Audio.Voice.Play("_segment#characterlearningmanager/audio/voice/vxzty003.ogg");
                            break;
                    }
                }

            }
        }

        private void ResetBar(LearningState state)
        {
            if (_steps != null && _steps.Length > 0)
            {
                // Steps are hidden and removed back to front. Arrow children 5 to 7 are then
                // hidden so that OnInitBar re-enables only the ones it needs, which covers up to
                // four steps.
                for (int i = _steps.Length - 1; i >= 0; i--)
                {
                    _steps[i].gameObject.SetActive(false);
                    RemoveWidget(_steps[i]);
                }
            }
            for (int i = 0; i < 3; i++)
            {
                _view.Bar.transform.GetChild(i + 5).gameObject.SetActive(false);
            }
            OnInitBar();
            // Rebuilds with audio off, so a reset does not replay the step voice.
            UpdateStep(state, false);
        }

        #region 阅读步骤锁定
        private void ClickLockStep(LearningState type)
        {
            SendNotification(CharacterLearningCmds.CLICK_LOCK_STEP, type);
        }
        private void UnlockStep(LearningState type)
        {
            // For the matching step, the info bubble is snapped away without a fade, the lock is
            // disposed and ClickReadLockStep is detached from the bubble button.
            for (int i = 0; i < _steps.Length; i++)
            {
                if (_steps[i].stepType == type)
                {
                    _steps[i].HideLock();
                    HideInfo(true);
                    _steps[i].DisposeLock();
                    DisposeInfo();
                    break;
                }
            }
        }
        private void ShowLockInfo(LearningState type)
        {
            // The bubble is shown only when some step has the given type.
            for (int i = 0; i < _steps.Length; i++)
            {
                if (_steps[i].stepType == type)
                {
                    ShowInfo();
                    break;
                }
            }
        }
        private void HideLockInfo(LearningState type)
        {
            for (int i = 0; i < _steps.Length; i++)
            {
                if (_steps[i].stepType == type)
                {
                    HideInfo();
                    break;
                }
            }
        }
        private void ShowInfo()
        {
            _view.InfoBubble_Button.enabled = true;
            _view.InfoBubble.SetActive(true);
            _isShowInfo = true;
        }

        private void HideInfo(bool isSnap = false)
        {
            // The button is disabled at once so clicks during the fade are ignored; _isShowInfo is
            // cleared even if the bubble was not showing.
            if (_isShowInfo)
            {
                _view.InfoBubble_Button.enabled = false;
                if (isSnap)
                {
                    _view.InfoBubble.SetActive(false);
                }
                else
                {
                    Image img = _view.InfoBubble.GetComponent<Image>();
                    TextMeshProUGUI text = _view.InfoBubble.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                    // Image and text fade to 0 together over 0.3 s, then the callback hides the
                    // bubble and resets both colors to opaque white so the next ShowInfo is
                    // visible; the links end the sequence with those objects.
                    DOTween.Sequence()
                        .SetLink(_view.InfoBubble)
                        .SetLink(text.gameObject)
                        .Append(img.DOFade(0, 0.3f))
                        .Join(text.DOFade(0, 0.3f))
                        .AppendCallback(() =>
                        {
                            _view.InfoBubble.SetActive(false);
                            img.color = Color.white;
                            text.color = Color.white;
                        });
                }
            }
            _isShowInfo = false;
        }

        private void ClickReadLockStep()
        {
            ClickLockStep(LearningState.读);
        }
        private void DisposeInfo()
        {
            _view.InfoBubble_Button.onClick.RemoveListener(ClickReadLockStep);
        }

        private void ShowReadPermissionInfo()
        {
            // The permission bubble appears only when the bar contains a 读 step.
            for (int i = 0; i < _steps.Length; i++)
            {
                if (_steps[i].stepType == LearningState.读)
                {
                    ShowPermissionInfo();
                    break;
                }
            }
        }
        private void HideReadPermissionInfo()
        {
            HidePermissionInfo();
        }
        #endregion
        #region 步骤读权限弹出说明设置
        private void ShowPermissionWindow()
        {
            AppCore.Facade.SendNotification(ReadStepCmds.CLICK_READ_PERMISSION_TIP);
        }

        private void ShowPermissionInfo()
        {
            _view.PermissionBubble_Button.enabled = true;
            _view.PermissionBubble.SetActive(true);
            _isShowingPermissionInfo = true;
        }

        private void HidePermissionInfo()
        {
            // The bubble is touched only while shown, but the flag is cleared either way.
            if (_isShowingPermissionInfo)
            {
                _view.PermissionBubble_Button.enabled = false;
                _view.PermissionBubble.SetActive(false);
            }
            _isShowingPermissionInfo = false;
        }
        #endregion
        #endregion

        protected override void OnRemoved()
        {
            // Only the permission bubble's listeners are cleared here; the info bubble's listener
            // is removed in DisposeInfo.
            _view.PermissionBubble_Button.onClick.RemoveAllListeners();
        }
    }
}
